/*
 * Attaches an integer index to a property, stored as given in a public read-only field.
 */
using System;

namespace Vellalia.Common.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class VellaliaPropertyIndexAttribute : Attribute
    {
        public readonly int Index;

        public VellaliaPropertyIndexAttribute(int index)
        {
            Index = index;
        }
    }
}
