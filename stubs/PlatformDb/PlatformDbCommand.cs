// Stand-in for a SQL Server command of the platform: runs the rewritten SQL text, or procs/<name>.sql for a stored procedure, on the SQLite file.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace PlatformDb
{
    public sealed class PlatformDbCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private readonly PlatformDbParameterCollection parameters = new PlatformDbParameterCollection();
        private PlatformDbConnection connection;

        public override string CommandText { get; set; }
        public override CommandType CommandType { get; set; }
        public override int CommandTimeout { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        /// <summary>
        /// The transaction is only stored and never handed to the SQLite command, and nothing
        /// checks it; SqlCommand instead throws when its connection has a pending transaction that
        /// the command does not carry.
        /// </summary>
        protected override DbTransaction DbTransaction { get; set; }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (PlatformDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        protected override DbParameter CreateDbParameter()
        {
            return new PlatformDbParameter();
        }

        /// <summary>
        /// Cancel and Prepare do nothing here, and CommandTimeout is stored but never applied,
        /// whereas SqlCommand enforces its timeout.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        public override int ExecuteNonQuery()
        {
            int affected;
            Run(out affected);
            return affected;
        }

        public override object ExecuteScalar()
        {
            int affected;
            DataSet result = Run(out affected);
            if (result.Tables.Count == 0 || result.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return result.Tables[0].Rows[0][0];
        }

        /// <summary>
        /// Every result set is read at once, so output parameters are set before the reader is handed out.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            int affected;
            DataSet result = Run(out affected);
            // SqlCommand closes the connection for CloseConnection only when its reader is closed,
            // and fills output parameters only then; here both happen before the reader exists.
            if ((behavior & CommandBehavior.CloseConnection) != 0)
            {
                connection.Close();
            }
            if (result.Tables.Count == 0)
            {
                result.Tables.Add(new DataTable());
            }
            return result.CreateDataReader();
        }

        private DataSet Run(out int affected)
        {
            string text;
            if (CommandType == CommandType.StoredProcedure)
            {
                string name = CommandText.Substring(CommandText.LastIndexOf('.') + 1).Trim('[', ']', ' ');
                text = File.ReadAllText(Path.Combine(PlatformDbConnection.Folder, "procs", name + ".sql"));
            }
            else
            {
                text = SqlRewriter.Rewrite(CommandText);
            }
            inner.Connection = connection.Inner;
            inner.CommandText = text;
            inner.Parameters.Clear();
            foreach (DbParameter parameter in parameters)
            {
                inner.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.DbType) { Value = parameter.Value });
            }
            DataSet result = new DataSet();
            using (SqliteDataReader reader = inner.ExecuteReader())
            {
                do
                {
                    DataTable table = Load(reader);
                    if (table.Columns.Count > 0 && !SetOutputs(table))
                    {
                        result.Tables.Add(table);
                    }
                }
                while (reader.NextResult());
                affected = reader.RecordsAffected;
            }
            return result;
        }

        private static DataTable Load(SqliteDataReader reader)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                for (int n = 1; table.Columns.Contains(name) && table.Columns[name].ColumnName == name; n++)
                {
                    name = reader.GetName(i) + n;
                }
                // Every column is typed object, whereas a SqlClient reader reports each column's
                // CLR type, so GetFieldType on the returned reader gives object.
                table.Columns.Add(name, typeof(object));
            }
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                for (int i = 0; i < values.Length; i++)
                {
                    // An identity column must be declared INTEGER in SQLite; it is read as the int it is on SQL Server.
                    if (values[i] is long && string.Equals(reader.GetDataTypeName(i), "integer", StringComparison.OrdinalIgnoreCase))
                    {
                        values[i] = (int)(long)values[i];
                    }
                }
                table.Rows.Add(values);
            }
            return table;
        }

        /// <summary>
        /// A one-row result whose columns are all named after output parameters (without @), or RETURN for the return value, sets them.
        /// </summary>
        private bool SetOutputs(DataTable table)
        {
            if (table.Rows.Count != 1)
            {
                return false;
            }
            DbParameter[] targets = new DbParameter[table.Columns.Count];
            for (int i = 0; i < targets.Length; i++)
            {
                string column = table.Columns[i].ColumnName;
                foreach (DbParameter parameter in parameters)
                {
                    string name = parameter.ParameterName.TrimStart('@');
                    if (parameter.Direction == ParameterDirection.ReturnValue ? column.Equals("RETURN", StringComparison.OrdinalIgnoreCase)
                        : parameter.Direction != ParameterDirection.Input && column.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        targets[i] = parameter;
                    }
                }
                if (targets[i] == null)
                {
                    return false;
                }
            }
            for (int i = 0; i < targets.Length; i++)
            {
                targets[i].Value = Convert(table.Rows[0][i], targets[i].DbType);
            }
            return true;
        }

        private static object Convert(object value, DbType type)
        {
            if (value == DBNull.Value)
            {
                return value;
            }
            switch (type)
            {
                case DbType.Int16: return System.Convert.ToInt16(value);
                case DbType.Int32: return System.Convert.ToInt32(value);
                case DbType.Int64: return System.Convert.ToInt64(value);
                case DbType.Boolean: return System.Convert.ToBoolean(value);
                case DbType.DateTime: return System.Convert.ToDateTime(value);
                case DbType.String:
                case DbType.AnsiString: return value.ToString();
                default: return value;
            }
        }
    }
}
