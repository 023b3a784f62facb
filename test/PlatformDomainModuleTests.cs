/*
 * Starts PlatformDomainModule on its own and checks two things: that it pulls in its dependency
 * modules, and that it maps the client permission provider to the IdentityServer client management
 * permission.
 */
using IxvoLio.Abp.IdentityServer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.Modularity;
using Volo.Abp.PermissionManagement;
using Volo.Abp.PermissionManagement.IdentityServer;

namespace IxvoLio.Abp.Platform.Tests
{
    public class PlatformDomainModuleTests
    {
        [Fact]
        public void Module_starts_with_its_dependencies_and_sets_the_client_provider_policy()
        {
            using var application = AbpApplicationFactory.Create<PlatformDomainModule>();
            application.Initialize();

            // These are the module types loaded from the dependency graph. The IdentityServer and
            // permission management modules arrive only through PlatformDomainModule's
            // dependencies, directly or transitively.
            var modules = application.ServiceProvider.GetRequiredService<IModuleContainer>().Modules.Select(module => module.Type);
            Assert.Contains(typeof(PlatformDomainSharedModule), modules);
            Assert.Contains(typeof(IdentityServerDomainModule), modules);
            Assert.Contains(typeof(AbpPermissionManagementDomainIdentityServerModule), modules);

            var options = application.ServiceProvider.GetRequiredService<IOptions<PermissionManagementOptions>>().Value;
            // The dictionary is keyed by provider name, here the client provider's constant. The
            // indexer throws KeyNotFoundException if no module set that key.
            Assert.Equal("AbpIdentityServer.Clients.ManagePermissions", options.ProviderPolicies[ClientPermissionValueProvider.ProviderName]);
        }
    }
}
