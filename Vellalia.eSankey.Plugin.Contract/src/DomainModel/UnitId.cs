/*
 * Identifies a unit by a non-empty Guid with value semantics; Quantified carries one alongside its
 * number.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public class UnitId : IEquatable<UnitId>
    {
        private readonly Guid m_Id;

        public UnitId(Guid id)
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

        /// <summary>
        /// A null argument returns false rather than throwing; otherwise only the wrapped Guids are
        /// compared.
        /// </summary>
        public bool Equals(UnitId other)
        {
            return !(other is null) && m_Id.Equals(other.m_Id);
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && Equals((UnitId) obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }
        
        /// <summary>
        /// Routes through object.Equals, so comparing two null UnitId references yields true.
        /// </summary>
        public static bool operator ==(UnitId left, UnitId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(UnitId left, UnitId right)
        {
            return !Equals(left, right);
        }
    }
}
