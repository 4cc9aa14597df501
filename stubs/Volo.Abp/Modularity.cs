// Stand-in for ABP (Volo.Abp.Modularity, not served here): modules, DependsOn, and the conventional
// registration that AddApplication does, with only the members this CMS calls.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Services;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Uow;

namespace Volo.Abp.Modularity
{
    public class ServiceConfigurationContext
    {
        public ServiceConfigurationContext(IServiceCollection services)
        {
            Services = services;
        }

        public IServiceCollection Services { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DependsOnAttribute : Attribute
    {
        public DependsOnAttribute(params Type[] dependedTypes)
        {
            DependedTypes = dependedTypes;
        }

        public Type[] DependedTypes { get; }
    }

    public abstract class AbpModule
    {
        public ServiceConfigurationContext ServiceConfigurationContext { get; set; }

        public virtual void ConfigureServices(ServiceConfigurationContext context)
        {
        }

        protected void Configure<TOptions>(Action<TOptions> configureOptions) where TOptions : class
        {
            ServiceConfigurationContext.Services.Configure(configureOptions);
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    using Volo.Abp.Modularity;

    public static class AbpApplicationServiceCollectionExtensions
    {
        /// <summary>
        /// Walks the DependsOn tree from the startup module, registers each module assembly's classes by convention
        /// and calls each module's ConfigureServices once, dependencies first.
        /// </summary>
        public static IServiceCollection AddApplication<TStartupModule>(this IServiceCollection services)
            where TStartupModule : AbpModule
        {
            var modules = new List<Type>();
            Visit(typeof(TStartupModule));
            foreach (var assembly in modules.Select(x => x.Assembly).Distinct())
            {
                RegisterByConvention(services, assembly);
            }

            var context = new ServiceConfigurationContext(services);
            // Only ConfigureServices runs on each module in this stub, unlike ABP, which also runs
            // PreConfigureServices and PostConfigureServices in separate passes over all modules.
            foreach (var module in modules.Select(x => (AbpModule)Activator.CreateInstance(x)))
            {
                module.ServiceConfigurationContext = context;
                module.ConfigureServices(context);
            }

            return services;

            void Visit(Type moduleType)
            {
                if (modules.Contains(moduleType))
                {
                    return;
                }

                foreach (var dependsOn in moduleType.GetCustomAttributes<DependsOnAttribute>())
                {
                    dependsOn.DependedTypes.ToList().ForEach(Visit);
                }

                modules.Add(moduleType);
            }
        }

        private static void RegisterByConvention(IServiceCollection services, Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericTypeDefinition))
            {
                if (typeof(ApplicationService).IsAssignableFrom(type))
                {
                    services.AddTransient(type, provider =>
                    {
                        var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
                        service.ObjectMapper = provider.GetRequiredService<IObjectMapper>();
                        return service;
                    });
                    foreach (var serviceInterface in type.GetInterfaces())
                    {
                        // Every interface the class implements is mapped here, unlike ABP, whose
                        // default convention exposes only the class itself and interfaces whose
                        // names match the class name, such as IBookAppService for BookAppService.
                        services.AddTransient(serviceInterface, provider => provider.GetRequiredService(type));
                    }
                }
                else if (typeof(DomainService).IsAssignableFrom(type) || type == typeof(UnitOfWorkManager))
                {
                    services.AddTransient(type);
                }
                else if (type.GetInterfaces().Any(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IRepository<,>)))
                {
                    foreach (var repositoryInterface in type.GetInterfaces())
                    {
                        services.AddTransient(repositoryInterface, type);
                    }
                }
            }
        }
    }
}
