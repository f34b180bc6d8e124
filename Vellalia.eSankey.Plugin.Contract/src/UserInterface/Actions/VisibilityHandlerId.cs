/*
 * Typed string identifier for a visibility handler; equality and hashing use only the wrapped
 * string, compared ordinally and case-sensitively.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public class VisibilityHandlerId : IEquatable<VisibilityHandlerId>
    {
        /// <summary>
        /// Shared sentinel created once in the static constructor from the string form of
        /// Guid.Empty; comparing against it goes through the same string equality as any other id.
        /// </summary>
        public static VisibilityHandlerId Empty { get; }

        static VisibilityHandlerId()
        {
            Empty = new VisibilityHandlerId(Guid.Empty.ToString());
        }

        private readonly string m_Id;
        
        public VisibilityHandlerId(string id)
        {
            // Throws ArgumentException for null or an empty string; any other string, whitespace
            // included, is kept as is.
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException(nameof(id));
            }

            m_Id = id;
        }

        public override string ToString()
        {
            return m_Id;
        }

        public bool Equals(VisibilityHandlerId other)
        {
            if (other is null) return false;
            // The reference check is only a shortcut; the string comparison that follows gives the
            // same answer.
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(m_Id, other.m_Id);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((VisibilityHandlerId) obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }

        public static bool operator ==(VisibilityHandlerId left, VisibilityHandlerId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(VisibilityHandlerId left, VisibilityHandlerId right)
        {
            return !Equals(left, right);
        }
    }
}
