/*
 * Round-trips an RSA key pair and a blob file record through their repositories. It clears the
 * change tracker between the write and the read so that the values come back from the database.
 */
using IxvoLio.Abp.Platform.Blobs;
using IxvoLio.Abp.Platform.Encrypts;
using IxvoLio.Abp.Platform.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories;

namespace IxvoLio.Abp.Platform.Tests
{
    public class StoredRecordTests : PlatformTestBase
    {
        [Fact]
        public async Task Rsa_key_pair_is_null_until_one_is_stored()
        {
            var repository = GetRequiredService<IRsaKeyRepository>();
            Assert.Null(await repository.GetFirstOrDefaultAsync());

            await repository.InsertAsync(new RsaKey { PublicKey = "public", PrivateKey = "private", Range = 2048 }, autoSave: true);
            // Without Clear, the query would hand back the instance still tracked from the insert.
            // After Clear, a fresh object is built from the stored row.
            GetRequiredService<PlatformDbContext>().ChangeTracker.Clear();

            var key = await repository.GetFirstOrDefaultAsync();
            Assert.Equal(("public", "private", 2048), (key.PublicKey, key.PrivateKey, key.Range));
        }

        [Fact]
        public async Task Blob_file_record_is_stored_and_read_back()
        {
            var repository = GetRequiredService<IRepository<BlobFile, Guid>>();
            var file = await repository.InsertAsync(new BlobFile { FileName = "report.pdf", FileLength = 1024, ProviderName = "FileSystem" }, autoSave: true);
            GetRequiredService<PlatformDbContext>().ChangeTracker.Clear();

            // GetAsync goes through FindAsync, which would return a tracked instance without
            // querying. After Clear, it has to read the row.
            var stored = await repository.GetAsync(file.Id);
            Assert.Equal(("report.pdf", 1024L, "FileSystem"), (stored.FileName, stored.FileLength, stored.ProviderName));
        }
    }
}
