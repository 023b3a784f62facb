/*
 * Reads RSA key pairs from PlatformDbContext through the generic EF Core repository, adding one
 * query that returns a stored key, or null when the table is empty.
 */
using IxvoLio.Abp.Platform.Encrypts;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace IxvoLio.Abp.Platform.EntityFrameworkCore
{
    public class EfCoreRsaKeyRepository : EfCoreRepository<PlatformDbContext, RsaKey, Guid>, IRsaKeyRepository
    {
        public EfCoreRsaKeyRepository(PlatformDbContext dbContext)
            : base(dbContext)
        {
        }

        public async Task<RsaKey> GetFirstOrDefaultAsync(CancellationToken cancellationToken = default)
        {
            // There is no OrderBy, so when several rows exist, the database decides which one
            // comes back.
            return await DbSet.FirstOrDefaultAsync(cancellationToken);
        }
    }
}
