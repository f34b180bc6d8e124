/*
 * Carries three settings for a property: a children flag, a grouped-display flag and an order
 * index. The attribute may be applied more than once to the same property.
 */
using System;

namespace Vellalia.Common.Core.Attributes
{
    [AttributeUsage (AttributeTargets.Property, AllowMultiple = true)]
    public sealed class VellaliaPropertyChildrenAttribute : Attribute
    {
        private readonly bool m_Children;
        private readonly bool m_GroupedDisplay;
        public bool Children => m_Children;
        public bool GroupedDisplay => m_GroupedDisplay;

        /// <summary>
        /// Stays at int.MinValue when the two-argument constructor is used, because only the
        /// three-argument constructor assigns it.
        /// </summary>
        private readonly int m_OrderIndex = int.MinValue;
        public int OrderIndex => m_OrderIndex;

        public VellaliaPropertyChildrenAttribute (bool children, int orderIndex, bool groupedDisplay)
        {
            m_Children = children;
            m_GroupedDisplay = groupedDisplay;
            m_OrderIndex = orderIndex;
        }

        public VellaliaPropertyChildrenAttribute(bool children, bool groupedDisplay)
        {
            m_Children = children;
            m_GroupedDisplay = groupedDisplay;
        }
    }
}
