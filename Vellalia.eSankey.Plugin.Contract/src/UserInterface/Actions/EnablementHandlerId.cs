/*
 * Names an enablement handler by a non-empty string and compares by that string, ordinally and
 * case-sensitively, so "abc" and "ABC" are different handlers.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public class EnablementHandlerId : IEquatable<EnablementHandlerId>
    {
        /// <summary>
        /// Empty wraps the text form of Guid.Empty; it is built in the static constructor before
        /// any caller can read it.
        /// </summary>
        public static EnablementHandlerId Empty { get; }

        static EnablementHandlerId()
        {
            Empty = new EnablementHandlerId(Guid.Empty.ToString());
        }

        private readonly string m_Id;

        public EnablementHandlerId(string id)
        {
            // Null and "" are rejected; whitespace-only strings pass.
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

        public bool Equals(EnablementHandlerId other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(m_Id, other.m_Id);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // A subclass instance never equals an EnablementHandlerId, even with the same string.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((EnablementHandlerId) obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }

        /// <summary>
        /// Uses static object.Equals, which treats two nulls as equal before it calls the instance
        /// Equals.
        /// </summary>
        public static bool operator ==(EnablementHandlerId left, EnablementHandlerId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EnablementHandlerId left, EnablementHandlerId right)
        {
            return !Equals(left, right);
        }
    }
}
