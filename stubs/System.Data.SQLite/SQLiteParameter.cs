// Stand-in for System.Data.SQLite.SQLiteParameter: holds name, type and value until the command
// hands them on to a Mono.Data.Sqlite parameter.
using System.Data.Common;

namespace System.Data.SQLite
{
    public sealed class SQLiteParameter : DbParameter
    {
        private DbType? m_DbType;

        public SQLiteParameter()
        {
            Direction = ParameterDirection.Input;
            SourceVersion = DataRowVersion.Current;
        }

        public SQLiteParameter(string parameterName, object value)
            : this()
        {
            ParameterName = parameterName;
            Value = value;
        }

        /// <summary>
        /// Unset, the type follows the value when the command runs.
        /// </summary>
        public override DbType DbType
        {
            // The getter gives String whenever no type was set, whatever the value holds, where
            // System.Data.SQLite reports the type it infers from a non-null value.
            get { return m_DbType ?? DbType.String; }
            set { m_DbType = value; }
        }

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
            m_DbType = null;
        }

        internal Mono.Data.Sqlite.SqliteParameter ToSqliteParameter()
        {
            var parameter = m_DbType.HasValue
                                ? new Mono.Data.Sqlite.SqliteParameter(ParameterName, m_DbType.Value)
                                : new Mono.Data.Sqlite.SqliteParameter(ParameterName);
            parameter.Value = Value ?? DBNull.Value;
            parameter.Direction = Direction;
            parameter.Size = Size;
            return parameter;
        }
    }
}
