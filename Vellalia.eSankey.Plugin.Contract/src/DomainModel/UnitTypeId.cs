/*
 * Guid-backed identifier for unit types that compares by the wrapped Guid and rejects Guid.Empty,
 * so every instance holds a non-empty value.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public class UnitTypeId : IEquatable<UnitTypeId>
    {
        private readonly Guid m_Id;

        public UnitTypeId(Guid id)
        {
            // Guid.Empty is refused with an exception, so no UnitTypeId ever wraps it.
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

        #region Overrides of Object

        public bool Equals(UnitTypeId other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            // The two-argument Equals here is object.Equals, which boxes both Guids and compares
            // them with Guid's own equality.
            return Equals(m_Id, other.m_Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((UnitTypeId)obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }

        public static bool operator ==(UnitTypeId left, UnitTypeId right)
        {
            // object.Equals returns true for two nulls and false when only one is null; otherwise
            // it calls the Equals(object) override.
            return Equals(left, right);
        }

        public static bool operator !=(UnitTypeId left, UnitTypeId right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
