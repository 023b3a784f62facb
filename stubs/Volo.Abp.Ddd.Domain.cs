// Stand-in for the unserved ABP packages Volo.Abp.Ddd.Domain and Volo.Abp.Guids: only the entity
// bases, repository, domain service and GUID generator members that this project calls.
using System;
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        public virtual TKey Id { get; protected set; }
    }
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    public abstract class FullAuditedAggregateRoot<TKey> : Entity<TKey>
    {
    }
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey>
    {
        Task<TEntity> FindAsync(TKey id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Like FindAsync, but throws when there is no entity with that id.
        /// </summary>
        Task<TEntity> GetAsync(TKey id, CancellationToken cancellationToken = default);

        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false, CancellationToken cancellationToken = default);

        Task<TEntity> UpdateAsync(TEntity entity, CancellationToken cancellationToken = default);
    }
}

namespace Volo.Abp.Domain.Services
{
    /// <summary>
    /// Transient, so a domain service registers under its interface by ABP's conventions.
    /// </summary>
    public abstract class DomainService : ITransientDependency
    {
    }
}

namespace Volo.Abp.Guids
{
    public interface IGuidGenerator
    {
        Guid Create();
    }

    public class SimpleGuidGenerator : IGuidGenerator, ISingletonDependency
    {
        public Guid Create() => Guid.NewGuid();
    }
}
