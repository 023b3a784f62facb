/*
 * EF Core context for the platform's code tree, RSA keys and blob file records. It maps each
 * entity to a table named from the shared prefix and schema in PlatformDbProperties.
 */
using IxvoLio.Abp.Platform.Blobs;
using IxvoLio.Abp.Platform.Encrypts;
using IxvoLio.Abp.Platform.SysCodes;
using Microsoft.EntityFrameworkCore;

namespace IxvoLio.Abp.Platform.EntityFrameworkCore
{
    public class PlatformDbContext : DbContext
    {
        public DbSet<SysCode> SysCodes { get; set; }

        public DbSet<RsaKey> RsaKeys { get; set; }

        public DbSet<BlobFile> BlobFiles { get; set; }

        /// <summary>
        /// The options come from the container, where the host module or the test module has
        /// already chosen SQLite as the provider.
        /// </summary>
        public PlatformDbContext(DbContextOptions<PlatformDbContext> options)
            : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            base.OnModelCreating(builder);

            builder.Entity<SysCode>().ToTable(PlatformDbProperties.DbTablePrefix + "SysCodes", PlatformDbProperties.DbSchema);
            builder.Entity<RsaKey>().ToTable(PlatformDbProperties.DbTablePrefix + "RsaKeys", PlatformDbProperties.DbSchema);
            builder.Entity<BlobFile>().ToTable(PlatformDbProperties.DbTablePrefix + "BlobFiles", PlatformDbProperties.DbSchema);
        }
    }
}
