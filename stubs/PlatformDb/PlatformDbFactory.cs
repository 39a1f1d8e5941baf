// Stand-in for the platform's SQL Server databases: an ADO.NET provider over one SQLite file (Mono.Data.Sqlite); see README "The platform database stand-in".
using System.Data.Common;

namespace PlatformDb
{
    public sealed class PlatformDbFactory : DbProviderFactory
    {
        public static readonly PlatformDbFactory Instance = new PlatformDbFactory();

        public override DbConnection CreateConnection()
        {
            return new PlatformDbConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new PlatformDbCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new PlatformDbParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new PlatformDbDataAdapter();
        }
    }

    public sealed class PlatformDbDataAdapter : DbDataAdapter
    {
    }
}
