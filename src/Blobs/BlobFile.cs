/*
 * Describes a stored file as an audited, soft-deletable aggregate keyed by Guid, recording its
 * name, path, byte length, type and hash, the storage provider's name and key, and an optional
 * owning user id.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Identity;

namespace IxvoLio.Abp.Platform.Blobs
{
    public class BlobFile : FullAuditedAggregateRoot<System.Guid>
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public long FileLength { get; set; }
        public string FileType { get; set; }
        public string FileHash { get; set; }
        public string ProviderKey { get; set; }
        public string ProviderName { get; set; }
        public Guid? UserId { get; set; }
    }
}
