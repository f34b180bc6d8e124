// Stand-in for System.Data.SQLite.SQLiteTransaction: a Mono.Data.Sqlite transaction that answers
// with the SQLiteConnection it was begun on.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteTransaction : DbTransaction
    {
        private readonly SQLiteConnection m_Connection;

        internal SQLiteTransaction(SQLiteConnection connection, SqliteTransaction transaction)
        {
            m_Connection = connection;
            Inner = transaction;
        }

        internal SqliteTransaction Inner { get; }

        protected override DbConnection DbConnection
        {
            // This keeps giving the connection after Commit or Rollback, where System.Data.SQLite
            // gives null once the transaction has ended.
            get { return m_Connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return Inner.IsolationLevel; }
        }

        public override void Commit()
        {
            Inner.Commit();
        }

        public override void Rollback()
        {
            Inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
