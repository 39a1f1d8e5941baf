// Part of the platform database stand-in: a command parameter of any direction (SQLite's own parameters take input only).
using System.Data;
using System.Data.Common;

namespace PlatformDb
{
    public sealed class PlatformDbParameter : DbParameter
    {
        public PlatformDbParameter()
        {
            Direction = ParameterDirection.Input;
        }

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.String;
        }
    }
}
