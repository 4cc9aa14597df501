// Stand-in for ABP (Volo.Abp application layer, not served here): application services, DTOs, the AutoMapper
// object mapper and the Identity types, with only the members this CMS calls.
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
    }
}

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService
    {
    }

    /// <summary>
    /// ObjectMapper here is a plain settable property that stays null until assigned, whereas ABP's
    /// ApplicationService resolves it lazily from the service provider.
    /// </summary>
    public abstract class ApplicationService : IApplicationService
    {
        /// <summary>Set when the service is resolved (see AddApplication).</summary>
        public IObjectMapper ObjectMapper { get; set; }

        protected Type LocalizationResource { get; set; }

        protected Type ObjectMapperContext { get; set; }
    }
}

namespace Volo.Abp.Application.Dtos
{
    public class PagedResultDto<T>
    {
        public PagedResultDto()
        {
        }

        public PagedResultDto(long totalCount, IReadOnlyList<T> items)
        {
            TotalCount = totalCount;
            Items = items;
        }

        public long TotalCount { get; set; }

        public IReadOnlyList<T> Items { get; set; } = new List<T>();
    }

    /// <summary>
    /// Lacks the Sorting property of ABP's PagedAndSortedResultRequestDto, so a sort order sent by
    /// a client is not bound.
    /// </summary>
    public class PagedAndSortedResultRequestDto
    {
        public int SkipCount { get; set; }

        public int MaxResultCount { get; set; } = 10;
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperModule : AbpModule
    {
    }

    public class AbpAutoMapperOptions
    {
        public List<Assembly> Assemblies { get; } = new();

        /// <summary>Adds the module assembly's profiles; this stand-in does not validate them.</summary>
        public void AddMaps<TModule>(bool validate = false)
        {
            Assemblies.Add(typeof(TModule).Assembly);
        }
    }

    public class AutoMapperObjectMapper : IObjectMapper
    {
        private readonly IMapper _mapper;

        public AutoMapperObjectMapper(IOptions<AbpAutoMapperOptions> options)
        {
            _mapper = new MapperConfiguration(x => x.AddMaps(options.Value.Assemblies)).CreateMapper();
        }

        public TDestination Map<TSource, TDestination>(TSource source) => _mapper.Map<TSource, TDestination>(source);
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class AbpAutoMapperServiceCollectionExtensions
    {
        /// <summary>
        /// TContext is ignored and a plain IObjectMapper singleton is registered, whereas ABP
        /// registers a mapper for IObjectMapper&lt;TContext&gt;.
        /// </summary>
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
        {
            return services.AddSingleton<IObjectMapper, Volo.Abp.AutoMapper.AutoMapperObjectMapper>();
        }
    }
}

namespace Volo.Abp.Identity
{
    public class AbpIdentityApplicationModule : AbpModule
    {
    }

    public class IdentityUser
    {
    }

    public interface IIdentityUserRepository
    {
    }
}

namespace System
{
    public static class AbpStringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string str) => string.IsNullOrWhiteSpace(str);
    }
}

namespace System.Linq
{
    using System.Linq.Expressions;
    using Volo.Abp.Application.Dtos;

    public static class AbpQueryableExtensions
    {
        public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
            => condition ? query.Where(predicate) : query;

        public static IQueryable<T> PageBy<T>(this IQueryable<T> query, PagedAndSortedResultRequestDto request)
            => query.Skip(request.SkipCount).Take(request.MaxResultCount);
    }
}
