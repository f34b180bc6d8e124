/*
 * Wraps a non-empty string as an identifier that compares by value: Equals, GetHashCode and both
 * operators all work on the wrapped text. Two ids built separately from the same text therefore
 * match, including as dictionary keys.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    /// <summary>
    /// Null or empty ids throw ArgumentException. Comparison is ordinal and case-sensitive.
    /// </summary>
    public class ActionId : IEquatable<ActionId>
    {
        private readonly string m_Id;

        public ActionId(string id)
        {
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

        public bool Equals(ActionId other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(m_Id, other.m_Id);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check keeps Equals symmetric: an instance of a derived type never
            // equals a base instance, even when the text is the same.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ActionId) obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }

        /// <summary>
        /// Static object.Equals handles nulls first: two nulls are equal and one null is not.
        /// Otherwise it calls the Equals(object) override above.
        /// </summary>
        public static bool operator ==(ActionId left, ActionId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ActionId left, ActionId right)
        {
            return !Equals(left, right);
        }
    }
}
