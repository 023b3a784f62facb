/*
 * Repository for RsaKey entities keyed by Guid, adding one cancellable call that fetches a single
 * key record.
 */
using System.Threading;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace IxvoLio.Abp.Platform.Encrypts
{
    public interface IRsaKeyRepository : IRepository<RsaKey, System.Guid>
    {
        Task<RsaKey> GetFirstOrDefaultAsync(CancellationToken cancellationToken = default);
    }
}
