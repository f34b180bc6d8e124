// Stand-in for System.Data.SQLite.SQLiteException: the error of a Mono.Data.Sqlite call, raised again
// under the name its callers catch.
using System.Data.Common;

namespace System.Data.SQLite
{
    [Serializable]
    public sealed class SQLiteException : DbException
    {
        public SQLiteException(Mono.Data.Sqlite.SqliteException inner)
            : base(inner.Message, inner)
        {
            HResult = (int)inner.ErrorCode;
        }
    }
}
