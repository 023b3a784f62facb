/*
 * Gives each test object its own ABP application over an in-memory SQLite database. The test
 * module registers the connection and the context; the base class starts the application, opens
 * one scope and creates the schema.
 */
using IxvoLio.Abp.Platform.EntityFrameworkCore;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace IxvoLio.Abp.Platform.Tests
{
    /// <summary>
    /// Joins the modules as the host does, with PlatformDbContext on SQLite in memory.
    /// </summary>
    [DependsOn(typeof(PlatformEntityFrameworkCoreModule))]
    public class PlatformTestModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // One open connection per application container is shared by every PlatformDbContext.
            // An in-memory SQLite database lives only while its connection stays open, so a
            // connection per context would lose the data.
            context.Services.AddSingleton(_ =>
            {
                var connection = new SqliteConnection("Data Source=:memory:");
                connection.Open();
                return connection;
            });
            context.Services.AddDbContext<PlatformDbContext>((services, options) =>
                options.UseSqlite(services.GetRequiredService<SqliteConnection>()));
        }
    }

    /// <summary>
    /// A started application and one scope of it, over a new empty database for each test.
    /// </summary>
    public abstract class PlatformTestBase : IDisposable
    {
        private readonly IAbpApplicationWithInternalServiceProvider _application;
        private readonly IServiceScope _scope;

        protected PlatformTestBase()
        {
            _application = AbpApplicationFactory.Create<PlatformTestModule>();
            _application.Initialize();
            // Every service comes from this one scope, so the repositories and the manager in a
            // test share one DbContext and its tracked entities.
            _scope = _application.ServiceProvider.CreateScope();
            GetRequiredService<PlatformDbContext>().Database.EnsureCreated();
        }

        protected T GetRequiredService<T>() => _scope.ServiceProvider.GetRequiredService<T>();

        public void Dispose()
        {
            _scope.Dispose();
            // Disposing the container also disposes the singleton connection, which drops the
            // in-memory database, so each test starts empty.
            _application.Dispose();
        }
    }
}
