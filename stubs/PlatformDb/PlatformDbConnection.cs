// Stand-in for a SQL Server connection of the platform: opens the SQLite file of "Data Source=...", relative to the program's folder, and gives a new file schema.sql.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace PlatformDb
{
    public sealed class PlatformDbConnection : DbConnection
    {
        private readonly SqliteConnection inner = new SqliteConnection();
        private string connectionString;

        internal SqliteConnection Inner
        {
            get { return inner; }
        }

        /// <summary>
        /// The folder of schema.sql and procs/.
        /// </summary>
        internal static string Folder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.RelativeSearchPath ?? AppDomain.CurrentDomain.BaseDirectory, "PlatformDb"); }
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public override string Database
        {
            get { return inner.Database; }
        }

        public override string DataSource
        {
            get { return inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return inner.State; }
        }

        public override void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            // Only the Data Source key of the connection string is used and any other keys are
            // ignored, unlike SqlConnection, which applies them.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)builder["Data Source"]);
            bool created = !File.Exists(file);
            inner.ConnectionString = "Data Source=" + file;
            inner.Open();
            if (created)
            {
                using (SqliteCommand command = new SqliteCommand(File.ReadAllText(Path.Combine(Folder, "schema.sql")), inner))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        public override void Close()
        {
            inner.Close();
        }

        /// <summary>
        /// Does nothing, whereas SqlConnection.ChangeDatabase switches to the named database.
        /// </summary>
        public override void ChangeDatabase(string databaseName)
        {
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            PlatformDbCommand command = new PlatformDbCommand();
            command.Connection = this;
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
