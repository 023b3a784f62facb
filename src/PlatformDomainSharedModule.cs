/*
 * An empty ABP module with no services or configuration of its own.
 */
using Volo.Abp.Modularity;

namespace IxvoLio.Abp.Platform
{
    public class PlatformDomainSharedModule : AbpModule
    {
    }
}
