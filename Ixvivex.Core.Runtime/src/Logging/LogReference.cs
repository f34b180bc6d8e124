using System;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Represents a trace back reference, for example bundle-identifier, file path, product or task ids etc...
    /// </summary>
    public sealed class LogReference : ILogReference, IEquatable<LogReference>
    {
        private readonly string m_Group;
        private readonly string m_Text;
        private readonly string m_Identifier;

        public override string ToString()
        {
            // Used for the CSV reference column, where each reference is written with all three
            // fields.
            return string.Format("Group: {0}, Text: {1}, Identifier: {2}", m_Group, m_Text, m_Identifier);
        }

        public bool Equals(LogReference other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Ordinal comparison of all three fields; a null field equals only another null field.
            return string.Equals(m_Group, other.m_Group) && string.Equals(m_Text, other.m_Text) &&
                   string.Equals(m_Identifier, other.m_Identifier);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) return false;
            if (ReferenceEquals(this, obj)) return true;

            return obj is LogReference && Equals((LogReference)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var result = ((m_Group != null) ? m_Group.GetHashCode() : 0);
                // Multiplying by 397 before the XOR makes field order count, so swapping group and
                // text usually changes the hash.
                result = (result * 397) ^ ((m_Text != null) ? m_Text.GetHashCode() : 0);
                return (result * 397) ^ ((m_Identifier != null) ? m_Identifier.GetHashCode() : 0);
            }
        }

        public static bool operator ==(LogReference left, LogReference right)
        {
            // Goes through object.Equals, so two null operands compare equal.
            return Equals(left, right);
        }

        public static bool operator !=(LogReference left, LogReference right)
        {
            return !Equals(left, right);
        }

        public LogReference(string identifier, string group, string text)
        {
            m_Identifier = identifier;
            m_Group = group;
            m_Text = text;
        }

        public LogReference(string identifier, string group)
            : this(identifier, group, string.Empty) { }

        /// <summary>
        /// Missing group and text become empty strings, not null.
        /// </summary>
        public LogReference(string identifier)
            : this(identifier, string.Empty, string.Empty) { }

        public string Group
        {
            get { return m_Group; }
        }

        public string LogReferenceText
        {
            get { return m_Text; }
        }

        public string LogReferenceIdentifier
        {
            get { return m_Identifier; }
        }
    }
}
