// The start: boots the platform's modules on a SQLite file database, builds a small SysCode tree
// through ISysCodeManager, moves a node under another parent and prints each node's Code and Name.
using IxvoLio.Abp.Platform;
using IxvoLio.Abp.Platform.EntityFrameworkCore;
using IxvoLio.Abp.Platform.SysCodes;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;

using var application = await AbpApplicationFactory.CreateAsync<PlatformHostModule>();
await application.InitializeAsync();
using var scope = application.ServiceProvider.CreateScope();

// Each run starts from an empty database, so it prints the same tree every time.
var database = scope.ServiceProvider.GetRequiredService<PlatformDbContext>().Database;
await database.EnsureDeletedAsync();
await database.EnsureCreatedAsync();

var manager = scope.ServiceProvider.GetRequiredService<ISysCodeManager>();
var regions = await manager.CreateAsync(new SysCode { Name = "Regions", StandardCode = "regions" });
var europe = await manager.CreateAsync(new SysCode { Name = "Europe", ParentId = regions.Id });
var asia = await manager.CreateAsync(new SysCode { Name = "Asia", ParentId = regions.Id });
var france = await manager.CreateAsync(new SysCode { Name = "France", ParentId = asia.Id });
await manager.CreateAsync(new SysCode { Name = "Paris", ParentId = france.Id });
await manager.MoveAsync(france.Id, europe.Id);

var nodes = (await manager.FindChildrenAsync(regions.Id, recursive: true)).Prepend(regions);
foreach (var node in nodes.OrderBy(node => node.Code))
{
    Console.WriteLine($"{node.Code} {node.Name}");
}

await application.ShutdownAsync();

[DependsOn(typeof(PlatformEntityFrameworkCoreModule))]
public class PlatformHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var connectionString = context.Services.GetConfiguration().GetConnectionString(PlatformDbProperties.ConnectionStringName);
        context.Services.AddDbContext<PlatformDbContext>(options => options.UseSqlite(connectionString,
            sqlite => sqlite.MigrationsHistoryTable(PlatformDbProperties.MigrationsHistoryTable)));
    }
}
