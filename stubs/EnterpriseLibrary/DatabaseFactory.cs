// Stand-in for Enterprise Library's Data block (Microsoft.Practices.EnterpriseLibrary.Data), which NuGet does not serve here: called members only.
using System.Configuration;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    /// <summary>
    /// Creates a Database for a connection string of the application's configuration.
    /// </summary>
    public static class DatabaseFactory
    {
        /// <summary>
        /// The database named by the defaultDatabase attribute of the dataConfiguration section.
        /// </summary>
        public static Database CreateDatabase()
        {
            DatabaseSettings settings = (DatabaseSettings)ConfigurationManager.GetSection("dataConfiguration");
            if (settings == null || string.IsNullOrEmpty(settings.DefaultDatabase))
            {
                throw new ConfigurationErrorsException("The dataConfiguration section names no defaultDatabase.");
            }
            return CreateDatabase(settings.DefaultDatabase);
        }

        public static Database CreateDatabase(string name)
        {
            ConnectionStringSettings connection = ConfigurationManager.ConnectionStrings[name];
            if (connection == null)
            {
                throw new ConfigurationErrorsException("No connection string is named " + name + ".");
            }
            return new GenericDatabase(connection.ConnectionString, DbProviderFactories.GetFactory(connection.ProviderName));
        }
    }
}
