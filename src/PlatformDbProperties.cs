/*
 * Shared database naming settings: the table prefix and schema can be reassigned at startup, while
 * the connection string name and migrations history table name are fixed.
 */
namespace IxvoLio.Abp.Platform
{
    public static class PlatformDbProperties
    {
        public static string DbTablePrefix { get; set; } = "App";
        public static string DbSchema { get; set; } = null;
        
        public const string ConnectionStringName = "PlatformService";
        public const string MigrationsHistoryTable = "__PlatformService_Migrations";
    }
}
