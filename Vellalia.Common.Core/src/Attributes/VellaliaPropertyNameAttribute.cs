/*
 * Attaches a name string to a property through a read-only backing field. Several instances are
 * allowed on one property.
 */
using System;

namespace Vellalia.Common.Core.Attributes
{
    [AttributeUsage (AttributeTargets.Property, AllowMultiple = true)]
    public sealed class VellaliaPropertyNameAttribute : Attribute
    {
        private readonly string m_Name;
        public string Name => m_Name;

        public VellaliaPropertyNameAttribute (string name)
        {
            m_Name = name;
        }
    }
}
