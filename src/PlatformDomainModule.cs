/*
 * Declares the platform domain module. Its DependsOn list makes ABP load the shared, feature,
 * setting, audit logging, tenant, identity, IdentityServer and permission-management domain
 * modules before this one, and ConfigureServices adjusts permission management options.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.Modularity;
using Volo.Abp.PermissionManagement.Identity;
using Volo.Abp.PermissionManagement.IdentityServer;
using Volo.Abp.FeatureManagement;
using Volo.Abp.SettingManagement;
using Volo.Abp.AuditLogging;
using Volo.Abp.TenantManagement;
using Volo.Abp.PermissionManagement;
using Volo.Abp.Identity;
using IxvoLio.Abp.IdentityServer;

namespace IxvoLio.Abp.Platform
{
    [DependsOn(
        typeof(PlatformDomainSharedModule),
        typeof(AbpFeatureManagementDomainModule),
        typeof(AbpSettingManagementDomainModule),
        typeof(AbpAuditLoggingDomainModule),
        typeof(AbpTenantManagementDomainModule),
        typeof(AbpIdentityDomainModule),
        typeof(IdentityServerDomainModule),
        typeof(AbpPermissionManagementDomainIdentityModule),
        typeof(AbpPermissionManagementDomainIdentityServerModule)
        )]
    public class PlatformDomainModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<PermissionManagementOptions>(options =>
            {
                // Permissions held by the IdentityServer client provider can only be managed by
                // callers who pass the named client-management policy; the entry is keyed by
                // provider name, so assigning it again replaces any earlier policy for that
                // provider.
                options.ProviderPolicies[ClientPermissionValueProvider.ProviderName] = "AbpIdentityServer.Clients.ManagePermissions";
            }); 
        }
    }
}
