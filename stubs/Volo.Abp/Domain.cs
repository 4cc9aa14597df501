// Stand-in for ABP (Volo.Abp domain layer and unit of work, not served here), with only the members this CMS calls.
using System.Linq.Expressions;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        public virtual TKey Id { get; protected set; }
    }

    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(Type entityType, object id)
            : base($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}")
        {
        }
    }
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    /// <summary>
    /// This stub has no IsDeleted flag, unlike ABP's FullAuditedAggregateRoot, which carries one.
    /// </summary>
    public abstract class FullAuditedAggregateRoot<TKey> : Entity<TKey>
    {
        public virtual DateTime CreationTime { get; set; }

        public virtual Guid? CreatorId { get; set; }

        public virtual DateTime? LastModificationTime { get; set; }

        public virtual Guid? LastModifierId { get; set; }

        public virtual DateTime? DeletionTime { get; set; }

        public virtual Guid? DeleterId { get; set; }
    }
}

namespace Volo.Abp.Domain.Services
{
    public abstract class DomainService
    {
    }
}

namespace Volo.Abp.Domain.Repositories
{
    /// <summary>There is no unit of work to complete here: every write is saved at once, whatever autoSave says.</summary>
    public interface IRepository<TEntity, TKey> where TEntity : class
    {
        Task<IQueryable<TEntity>> GetQueryableAsync();

        Task<TEntity> GetAsync(TKey id);

        Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate);

        Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate);

        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false);

        Task InsertManyAsync(IEnumerable<TEntity> entities, bool autoSave = false);

        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false);

        Task DeleteAsync(TKey id, bool autoSave = false);

        Task DeleteAsync(Expression<Func<TEntity, bool>> predicate, bool autoSave = false);

        Task DeleteDirectAsync(Expression<Func<TEntity, bool>> predicate);
    }
}

namespace Volo.Abp.Uow
{
    public class AbpUnitOfWorkOptions
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public class UnitOfWorkAttribute : Attribute
    {
    }

    public interface IUnitOfWork : IDisposable
    {
        Task CompleteAsync(CancellationToken cancellationToken = default);
    }

    public class UnitOfWorkManager
    {
        /// <summary>The repositories save each write at once, so completing the unit of work has nothing left to save.</summary>
        public IUnitOfWork Begin(AbpUnitOfWorkOptions options, bool requiresNew = false) => new UnitOfWork();

        private sealed class UnitOfWork : IUnitOfWork
        {
            public Task CompleteAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;

            public void Dispose()
            {
            }
        }
    }
}
