// Stand-ins for the unserved ABP domain modules that PlatformDomainModule depends on, and for the
// permission management options (Volo.Abp.PermissionManagement) and client permission provider name
// (Volo.Abp.Authorization) it configures. The modules are empty; nothing calls more of them.
using System.Collections.Generic;
using Volo.Abp.Modularity;

namespace Volo.Abp.FeatureManagement
{
    public class AbpFeatureManagementDomainModule : AbpModule { }
}

namespace Volo.Abp.SettingManagement
{
    public class AbpSettingManagementDomainModule : AbpModule { }
}

namespace Volo.Abp.AuditLogging
{
    public class AbpAuditLoggingDomainModule : AbpModule { }
}

namespace Volo.Abp.TenantManagement
{
    public class AbpTenantManagementDomainModule : AbpModule { }
}

namespace Volo.Abp.Identity
{
    public class AbpIdentityDomainModule : AbpModule { }
}

namespace Volo.Abp.PermissionManagement.Identity
{
    public class AbpPermissionManagementDomainIdentityModule : AbpModule { }
}

namespace Volo.Abp.PermissionManagement.IdentityServer
{
    public class AbpPermissionManagementDomainIdentityServerModule : AbpModule { }
}

namespace Volo.Abp.PermissionManagement
{
    public class PermissionManagementOptions
    {
        /// <summary>
        /// Permission provider name to the permission a user needs to manage that provider's grants.
        /// </summary>
        public Dictionary<string, string> ProviderPolicies { get; } = new Dictionary<string, string>();
    }
}

namespace Volo.Abp.Authorization.Permissions
{
    public class ClientPermissionValueProvider
    {
        public const string ProviderName = "C";
    }
}
