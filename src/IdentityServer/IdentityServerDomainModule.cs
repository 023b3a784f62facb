/*
 * An empty ABP module with no services or configuration of its own.
 */
using Volo.Abp.Modularity;

namespace IxvoLio.Abp.IdentityServer
{
    public class IdentityServerDomainModule : AbpModule
    {
    }
}
