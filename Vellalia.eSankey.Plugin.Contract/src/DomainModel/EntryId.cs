/*
 * Strongly typed identifier for an entry, holding one non-empty Guid; equality, hashing and
 * ToString all go straight to that Guid, so ids built from equal Guids are interchangeable as
 * keys.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public class EntryId : IEquatable<EntryId>
    {
        private readonly Guid m_Id;

        public EntryId(Guid id)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(id));
            }

            m_Id = id;
        }

        public override string ToString()
        {
            return m_Id.ToString();
        }

        public bool Equals(EntryId other)
        {
            return !(other is null) && m_Id.Equals(other.m_Id);
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && Equals((EntryId) obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }
        
        /// <summary>
        /// Static object.Equals handles nulls first: two null ids are equal, a null and a non-null
        /// id are not, and only then is Equals(object) called.
        /// </summary>
        public static bool operator==(EntryId left, EntryId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EntryId left, EntryId right)
        {
            return !Equals(left, right);
        }

    }
}
