/*
 * Typed wrapper for a stock's Guid that keeps stock identifiers apart from the other Guid-based
 * ids at compile time, while comparing and hashing by the Guid alone.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public class StockId : IEquatable<StockId>
    {
        private readonly Guid m_Id;

        public StockId(Guid id)
        {
            // An empty Guid throws ArgumentNullException, so every constructed StockId holds a
            // non-empty value.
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

        public bool Equals(StockId other)
        {
            return !(other is null) && m_Id.Equals(other.m_Id);
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && Equals((StockId) obj);
        }

        public override int GetHashCode()
        {
            return m_Id.GetHashCode();
        }
        
        public static bool operator==(StockId left, StockId right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(StockId left, StockId right)
        {
            return !Equals(left, right);
        }

    }
}
