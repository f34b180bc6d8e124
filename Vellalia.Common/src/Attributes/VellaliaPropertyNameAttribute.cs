/*
 * Repeatable property attribute that stores the name string passed to its constructor, unchanged
 * and possibly null, and exposes it through a read-only property.
 */
using System;

namespace Vellalia.Common.Attributes
{
    /// <summary>
    /// Summary description for VellaliaPropertyNameAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class VellaliaPropertyNameAttribute : Attribute
    {
        private string m_Name;

        public string Name
        {
            get { return m_Name; }
        }

        public VellaliaPropertyNameAttribute(string name)
        {
            m_Name = name;
        }
    }
}
