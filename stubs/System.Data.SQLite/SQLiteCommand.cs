// Stand-in for System.Data.SQLite.SQLiteCommand: runs its text on a Mono.Data.Sqlite command over the
// connection's Mono.Data.Sqlite connection, with its parameters handed on at each run.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteCommand : DbCommand
    {
        private readonly SqliteCommand m_Command = new SqliteCommand();
        private readonly SQLiteParameterCollection m_Parameters = new SQLiteParameterCollection();
        private SQLiteConnection m_Connection;
        private SQLiteTransaction m_Transaction;

        public SQLiteCommand()
        {
        }

        public SQLiteCommand(string commandText)
        {
            CommandText = commandText;
        }

        public SQLiteCommand(string commandText, SQLiteConnection connection)
            : this(commandText)
        {
            Connection = connection;
        }

        public override string CommandText
        {
            get { return m_Command.CommandText; }
            set { m_Command.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return m_Command.CommandTimeout; }
            set { m_Command.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return m_Command.CommandType; }
            set { m_Command.CommandType = value; }
        }

        public override bool DesignTimeVisible
        {
            get { return m_Command.DesignTimeVisible; }
            set { m_Command.DesignTimeVisible = value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return m_Command.UpdatedRowSource; }
            set { m_Command.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set
            {
                m_Connection = (SQLiteConnection)value;
                m_Command.Connection = m_Connection?.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return m_Transaction; }
            set
            {
                m_Transaction = (SQLiteTransaction)value;
                m_Command.Transaction = m_Transaction?.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return m_Parameters; }
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SQLiteParameter();
        }

        public override void Cancel()
        {
            m_Command.Cancel();
        }

        public override void Prepare()
        {
        }

        public override int ExecuteNonQuery()
        {
            HandOnParameters();
            try
            {
                return m_Command.ExecuteNonQuery();
            }
            catch (SqliteException e)
            {
                throw new SQLiteException(e);
            }
        }

        public override object ExecuteScalar()
        {
            HandOnParameters();
            try
            {
                return m_Command.ExecuteScalar();
            }
            catch (SqliteException e)
            {
                throw new SQLiteException(e);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            HandOnParameters();
            try
            {
                return m_Command.ExecuteReader(behavior);
            }
            catch (SqliteException e)
            {
                throw new SQLiteException(e);
            }
        }

        private void HandOnParameters()
        {
            m_Command.Parameters.Clear();
            foreach (SQLiteParameter parameter in m_Parameters.Parameters)
            {
                m_Command.Parameters.Add(parameter.ToSqliteParameter());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Command.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
