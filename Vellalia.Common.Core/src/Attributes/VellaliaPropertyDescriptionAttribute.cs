/*
 * Attaches a description string to a property. Several can be stacked on one property, and the
 * text is stored as given.
 */
using System;

namespace Vellalia.Common.Core.Attributes
{
    [AttributeUsage (AttributeTargets.Property, AllowMultiple = true)]
    public sealed class VellaliaPropertyDescriptionAttribute : Attribute
    {
        public readonly string Description;

        public VellaliaPropertyDescriptionAttribute (string description)
        {
            Description = description;
        }
    }
}
