/*
 * Reads from an existing SQLite file over one connection that is opened on first use and kept
 * until Dispose. The read methods are iterators, so their queries run only as the caller
 * enumerates. Each reader stays open until enumeration finishes or the enumerator is disposed.
 * Reading again after Dispose opens a fresh connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using Ixvivex.Persistence.Internal.Database.Sqlite;

namespace Ixvivex.Persistence.Internal.Sqlite
{
    public class SqliteDatabase : IDisposable
    {
        private SQLiteConnection m_LazyConnection;
        private readonly string m_ConnectionString;

        /// <summary>
        /// The file's existence is checked here, so a wrong path fails at construction instead of
        /// at the first query. A null or empty path raises ArgumentException.
        /// </summary>
        public SqliteDatabase(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                if (!File.Exists(path)) { throw new InvalidOperationException("File " + path + " does not exist."); }
                SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder
                {
                    Version = 3,
                    DataSource = path
                };
                m_ConnectionString = builder.ConnectionString;
            }
            else
            {
                throw new ArgumentException("No path given", "path");
            }
        }

        /// <summary>
        /// Because this is an iterator, Open runs on the first MoveNext and not at the call. The
        /// descriptor turns each row into an item while the reader is positioned on it.
        /// </summary>
        public IEnumerable<T> ReadDeferred<T>(ISqliteTypeDescriptor<T> descriptor)
        {
            Open();
            using (var cmd = new SQLiteCommand(descriptor.Select, m_LazyConnection))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    yield return descriptor.CreateInstance(reader);
                }
            }
        }

        private void Open()
        {
            if (m_LazyConnection != null) return;
            m_LazyConnection = new SQLiteConnection(m_ConnectionString);
            m_LazyConnection.Open();
        }

        public void Dispose()
        {
            // Clearing the field before disposing lets a second Dispose return early, and lets a
            // later read open a new connection.
            if (m_LazyConnection == null) return;
            var connection = m_LazyConnection;
            m_LazyConnection = null;
            connection.Dispose();
        }

        public IEnumerable<String> GetTableNames()
        {
            Open();
            using (var cmd = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table';", m_LazyConnection))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    yield return reader.GetString(0);
                }
            }
        }

        public IEnumerable<Tuple<string, long>> GetTableNamesWithCount()
        {
            Open();
            // OrderBy buffers every name before yielding the first, so the name reader is closed
            // before the count queries run on the same connection.
            var tables = GetTableNames().OrderBy(s => s);
            foreach (var table in tables)
            {
                // Each table name is quoted as an identifier with embedded double quotes doubled;
                // for example, a table named a"b becomes "a""b". count(*) comes back as a long,
                // hence the cast.
                using (var cmd = new SQLiteCommand("SELECT count(*) FROM \"" + table.Replace("\"", "\"\"") + "\";", m_LazyConnection))
                {
                    var count = (long)cmd.ExecuteScalar();
                    yield return new Tuple<string, long>(table, count);
                }
            }
        }
    }
}
