// Stand-in for ABP (Volo.Abp.EntityFrameworkCore, not served here): a DbContext that fills the audit times and an
// EF Core repository over it, with only the members this CMS calls.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.EntityFrameworkCore
{
    public abstract class AbpDbContext<TDbContext> : DbContext where TDbContext : DbContext
    {
        protected AbpDbContext(DbContextOptions<TDbContext> options) : base(options)
        {
        }

        public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
        {
            var now = DateTime.Now;
            foreach (var entry in ChangeTracker.Entries().Where(x => x.Metadata.FindProperty("LastModificationTime") != null))
            {
                if (entry.State == EntityState.Added)
                {
                    entry.Property("CreationTime").CurrentValue = now;
                }

                if (entry.State is EntityState.Added or EntityState.Modified)
                {
                    entry.Property("LastModificationTime").CurrentValue = now;
                }
            }

            return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
        }
    }
}

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore
{
    public abstract class EfCoreRepository<TDbContext, TEntity, TKey> : IRepository<TEntity, TKey>
        where TDbContext : DbContext
        where TEntity : class
    {
        protected EfCoreRepository(TDbContext dbContext)
        {
            DbContext = dbContext;
        }

        protected TDbContext DbContext { get; }

        protected DbSet<TEntity> DbSet => DbContext.Set<TEntity>();

        public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult<IQueryable<TEntity>>(DbSet);

        public async Task<TEntity> GetAsync(TKey id)
            => await DbSet.FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);

        public Task<List<TEntity>> GetListAsync(Expression<Func<TEntity, bool>> predicate) => DbSet.Where(predicate).ToListAsync();

        public Task<TEntity> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate) => DbSet.FirstOrDefaultAsync(predicate);

        /// <summary>
        /// The autoSave argument is ignored here and every insert saves at once, unlike ABP, whose
        /// repository calls SaveChangesAsync only when autoSave is true and otherwise leaves saving
        /// to the unit of work.
        /// </summary>
        public async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false)
        {
            DbSet.Add(entity);
            await DbContext.SaveChangesAsync();
            return entity;
        }

        public async Task InsertManyAsync(IEnumerable<TEntity> entities, bool autoSave = false)
        {
            DbSet.AddRange(entities);
            await DbContext.SaveChangesAsync();
        }

        public async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false)
        {
            DbSet.Update(entity);
            await DbContext.SaveChangesAsync();
            return entity;
        }

        public async Task DeleteAsync(TKey id, bool autoSave = false)
        {
            // A missing id throws EntityNotFoundException here through GetAsync, unlike ABP, whose
            // DeleteAsync by id looks the entity up with FindAsync and simply returns when nothing
            // is found.
            DbSet.Remove(await GetAsync(id));
            await DbContext.SaveChangesAsync();
        }

        public async Task DeleteAsync(Expression<Func<TEntity, bool>> predicate, bool autoSave = false)
        {
            DbSet.RemoveRange(DbSet.Where(predicate));
            await DbContext.SaveChangesAsync();
        }

        public Task DeleteDirectAsync(Expression<Func<TEntity, bool>> predicate) => DbSet.Where(predicate).ExecuteDeleteAsync();
    }
}
