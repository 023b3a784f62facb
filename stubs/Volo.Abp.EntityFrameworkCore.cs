// Stand-in for the unserved ABP package Volo.Abp.EntityFrameworkCore: IRepository over EF Core with
// the DbContext from the container. There is no unit of work here, so inserts and updates save at once.
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Volo.Abp.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity, TKey> : IRepository<TEntity, TKey>, ITransientDependency
        where TDbContext : DbContext
        where TEntity : Entity<TKey>
    {
        protected TDbContext DbContext { get; }

        protected DbSet<TEntity> DbSet => DbContext.Set<TEntity>();

        public EfCoreRepository(TDbContext dbContext)
        {
            DbContext = dbContext;
        }

        public virtual async Task<TEntity> FindAsync(TKey id, CancellationToken cancellationToken = default)
        {
            return await DbSet.FindAsync(new object[] { id }, cancellationToken);
        }

        public virtual async Task<TEntity> GetAsync(TKey id, CancellationToken cancellationToken = default)
        {
            // This stub throws a plain AbpException, while ABP throws EntityNotFoundException, a
            // subclass of AbpException.
            return await FindAsync(id, cancellationToken)
                ?? throw new AbpException($"There is no {typeof(TEntity).Name} with id {id}.");
        }

        /// <summary>
        /// autoSave is ignored and every insert saves at once; ABP saves at once only when autoSave
        /// is true.
        /// </summary>
        public virtual async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default)
        {
            await DbSet.AddAsync(entity, cancellationToken);
            await DbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }

        public virtual async Task<TEntity> UpdateAsync(TEntity entity, CancellationToken cancellationToken = default)
        {
            DbSet.Update(entity);
            await DbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }
    }
}
