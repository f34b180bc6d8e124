// Stand-in for System.Data.SQLite.SQLiteParameterCollection: the parameters of a SQLiteCommand, kept
// in a list until the command runs.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SQLite
{
    public sealed class SQLiteParameterCollection : DbParameterCollection
    {
        private readonly List<SQLiteParameter> m_Parameters = new List<SQLiteParameter>();

        internal IEnumerable<SQLiteParameter> Parameters
        {
            get { return m_Parameters; }
        }

        public override int Add(object value)
        {
            m_Parameters.Add((SQLiteParameter)value);
            return m_Parameters.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            m_Parameters.Clear();
        }

        public override bool Contains(object value)
        {
            return m_Parameters.Contains(value as SQLiteParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) != -1;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)m_Parameters).CopyTo(array, index);
        }

        public override int Count
        {
            get { return m_Parameters.Count; }
        }

        public override IEnumerator GetEnumerator()
        {
            return m_Parameters.GetEnumerator();
        }

        protected override DbParameter GetParameter(int index)
        {
            return m_Parameters[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return m_Parameters[IndexOf(parameterName)];
        }

        public override int IndexOf(object value)
        {
            return m_Parameters.IndexOf(value as SQLiteParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return m_Parameters.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            m_Parameters.Insert(index, (SQLiteParameter)value);
        }

        public override bool IsFixedSize
        {
            get { return false; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsSynchronized
        {
            get { return false; }
        }

        public override void Remove(object value)
        {
            m_Parameters.Remove((SQLiteParameter)value);
        }

        public override void RemoveAt(int index)
        {
            m_Parameters.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            m_Parameters.RemoveAt(IndexOf(parameterName));
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            m_Parameters[index] = (SQLiteParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            m_Parameters[IndexOf(parameterName)] = (SQLiteParameter)value;
        }

        public override object SyncRoot
        {
            get { return m_Parameters; }
        }
    }
}
