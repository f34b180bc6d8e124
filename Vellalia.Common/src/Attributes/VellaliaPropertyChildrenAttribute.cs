/*
 * Repeatable property attribute carrying a children flag, a grouped-display flag and an order
 * index, all fixed at construction and exposed through read-only properties.
 */
using System;

namespace Vellalia.Common.Attributes
{
	/// <summary>
	/// Summary description for VellaliaPropertyChildrenAttribute.
	/// </summary>
	[AttributeUsage ( AttributeTargets.Property , AllowMultiple=true )]
	public sealed class VellaliaPropertyChildrenAttribute : Attribute
	{
		private bool m_Children;
		private bool m_GroupedDisplay;

		public bool Children
		{
			get{ return m_Children; }
		}

		public bool GroupedDisplay
		{
			get { return m_GroupedDisplay; }
		}

        public int OrderIndex
        {
            get { return m_OrderIndex; }
        }

		/// <summary>
		/// The two-argument constructor never sets the order index, so it stays at Int32.MinValue.
		/// </summary>
		private int m_OrderIndex = System.Int32.MinValue;

		public VellaliaPropertyChildrenAttribute ( bool children , int orderIndex ,bool groupedDisplay )
		{
            m_Children = children;
            m_GroupedDisplay = groupedDisplay;
            m_OrderIndex = orderIndex;
		}

		public VellaliaPropertyChildrenAttribute ( bool children , bool groupedDisplay )
		{
			m_Children = children;
			m_GroupedDisplay = groupedDisplay;
		}
	}
}
