/*
 * Wraps a Guid as a strongly typed arrow identifier with value equality, so two ArrowId instances
 * built from the same Guid compare equal, hash alike and work as dictionary keys. The type check
 * in Equals(object) keeps an instance of a derived type from matching.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public class ArrowId : IEquatable<ArrowId>
    {
        private readonly Guid m_Id;

        public ArrowId(Guid id)
        {
            // Guid.Empty is rejected and reported as an ArgumentNullException naming id.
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

        public bool Equals(ArrowId other)
        {
            return !(other is null) && m_Id.Equals(other.m_Id);
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && Equals((ArrowId) obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }
        
        public static bool operator==(ArrowId left, ArrowId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ArrowId left, ArrowId right)
        {
            return !Equals(left, right);
        }

    }
}
