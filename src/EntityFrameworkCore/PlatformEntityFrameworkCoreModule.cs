using IxvoLio.Abp.Platform.Blobs;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace IxvoLio.Abp.Platform.EntityFrameworkCore
{
    /// <summary>
    /// Stores the platform's entities through PlatformDbContext. The host adds PlatformDbContext with
    /// its database provider; the SysCode and RsaKey repositories register by ABP's conventions.
    /// </summary>
    [DependsOn(typeof(PlatformDomainModule))]
    public class PlatformEntityFrameworkCoreModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddTransient<IRepository<BlobFile, Guid>, EfCoreRepository<PlatformDbContext, BlobFile, Guid>>();
        }
    }
}
