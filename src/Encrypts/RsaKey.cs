/*
 * An entity keyed by Guid that holds a public and a private key as strings, plus an integer Range.
 */
using Volo.Abp.Domain.Entities;

namespace IxvoLio.Abp.Platform.Encrypts
{
    public class RsaKey : Entity<System.Guid>
    {
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
        public int Range { get; set; }
    }
}
