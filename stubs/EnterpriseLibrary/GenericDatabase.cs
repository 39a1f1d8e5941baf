// Stand-in for Enterprise Library's GenericDatabase: a Database over any ADO.NET provider.
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class GenericDatabase : Database
    {
        public GenericDatabase(string connectionString, DbProviderFactory factory) : base(connectionString, factory)
        {
        }
    }
}
