using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using PlatformDb;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolroMex.Tests
{
    /// <summary>
    /// Base of every test class: a new platform database stand-in file for each run, and plain SQL on it.
    /// </summary>
    public abstract class TestBase
    {
        static TestBase()
        {
            // Under Mono, System.Web's first use swaps the configuration system for one that, in the test runner's
            // AppDomain, no longer finds this assembly's config file; the client one is put back.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            object clientSystem = configSystem.GetValue(null);
            HttpUtility.UrlEncode("金 币", Encoding.UTF8);
            configSystem.SetValue(null, clientSystem);
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "platform-test.db"));
        }

        /// <summary>
        /// The values of one column of the first table, as text.
        /// </summary>
        protected static string[] Column(DataSet set, string name)
        {
            return set.Tables[0].Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();
        }

        protected static object Sql(string sql)
        {
            using (DbConnection connection = PlatformDbFactory.Instance.CreateConnection())
            {
                connection.ConnectionString = ConfigurationManager.ConnectionStrings["QPPlatformDB"].ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }
    }
}
