// Stand-in for System.Data.SQLite.SQLiteConnection: a Mono.Data.Sqlite connection under the name that
// the persistence code and NHibernate's SQLite20Driver load, raising StateChange as it opens and closes.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteConnection : DbConnection
    {
        public SQLiteConnection()
        {
            Inner = new SqliteConnection();
        }

        public SQLiteConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        /// <summary>
        /// Mono.Data.Sqlite has one way of reading the connection string, so parseViaFramework
        /// changes nothing.
        /// </summary>
        public SQLiteConnection(string connectionString, bool parseViaFramework)
            : this(connectionString)
        {
        }

        internal SqliteConnection Inner { get; }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public override string Database
        {
            get { return Inner.Database; }
        }

        public override string DataSource
        {
            get { return Inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return Inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return Inner.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            ConnectionState originalState = Inner.State;
            try
            {
                Inner.Open();
            }
            catch (SqliteException e)
            {
                throw new SQLiteException(e);
            }

            OnStateChange(new StateChangeEventArgs(originalState, Inner.State));
        }

        public override void Close()
        {
            ConnectionState originalState = Inner.State;
            Inner.Close();
            if (originalState != Inner.State)
            {
                OnStateChange(new StateChangeEventArgs(originalState, Inner.State));
            }
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            SqliteTransaction transaction = isolationLevel == IsolationLevel.Unspecified
                                                ? Inner.BeginTransaction()
                                                : Inner.BeginTransaction(isolationLevel);
            return new SQLiteTransaction(this, transaction);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SQLiteCommand { Connection = this };
        }

        public override DataTable GetSchema()
        {
            return Inner.GetSchema();
        }

        public override DataTable GetSchema(string collectionName)
        {
            return Inner.GetSchema(collectionName);
        }

        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            return Inner.GetSchema(collectionName, restrictionValues);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                Inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
