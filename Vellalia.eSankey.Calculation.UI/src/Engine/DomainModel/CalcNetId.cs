/*
 * Wraps the integer index of a calculation net as a value-equal key: two ids with the same Index
 * are equal and hash alike, so they can serve as dictionary keys such as those of the Nets maps.
 */
using System;

namespace Vellalia.eSankey.Calculation.Engine.DomainModel
{
    public class CalcNetId : IEquatable<CalcNetId>
    {
        public CalcNetId(int index)
        {
            Index = index;
        }

        public int Index { get; }

        public bool Equals(CalcNetId other)
        {
            return !(other is null) && Index == other.Index;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CalcNetId);
        }

        public override int GetHashCode()
        {
            return Index;
        }

        public override string ToString()
        {
            return Index.ToString();
        }
    }
}
