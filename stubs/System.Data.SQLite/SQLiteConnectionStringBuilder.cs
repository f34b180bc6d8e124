// Stand-in for System.Data.SQLite.SQLiteConnectionStringBuilder: the keywords its callers set, in the
// form that Mono.Data.Sqlite's connection string reads.
using System.Data.Common;
using System.Globalization;

namespace System.Data.SQLite
{
    public sealed class SQLiteConnectionStringBuilder : DbConnectionStringBuilder
    {
        public SQLiteConnectionStringBuilder()
        {
        }

        public SQLiteConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string DataSource
        {
            get { return GetString("Data Source"); }
            set { this["Data Source"] = value; }
        }

        public int Version
        {
            get { return Convert.ToInt32(GetString("Version") ?? "3", CultureInfo.InvariantCulture); }
            set { this["Version"] = value; }
        }

        public bool BinaryGUID
        {
            get { return Convert.ToBoolean(GetString("BinaryGUID") ?? "True", CultureInfo.InvariantCulture); }
            set { this["BinaryGUID"] = value; }
        }

        public bool Pooling
        {
            get { return Convert.ToBoolean(GetString("Pooling") ?? "False", CultureInfo.InvariantCulture); }
            set { this["Pooling"] = value; }
        }

        private string GetString(string keyword)
        {
            object value;
            return TryGetValue(keyword, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }
    }
}
