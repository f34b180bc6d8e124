/*
 * Attaches a visibility flag to a property. The passed value is stored unchanged in a public
 * read-only field.
 */
using System;

namespace Vellalia.Common.Core.Attributes
{
    [AttributeUsage (AttributeTargets.Property, AllowMultiple = true)]
    public sealed class VellaliaPropertyVisibleAttribute : Attribute
    {
        public readonly bool Visible;
        public VellaliaPropertyVisibleAttribute(bool visible)
        {
            Visible = visible; 
        }
    }
}
