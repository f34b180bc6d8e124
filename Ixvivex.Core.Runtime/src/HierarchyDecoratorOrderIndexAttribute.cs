/*
 * Attaches an integer order index to a class, at most once per class. The value is stored as
 * given, with no range check here.
 */
using System;

namespace Ixvivex.Core.Runtime {
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
	public sealed class HierarchyDecoratorOrderIndexAttribute : Attribute {
		
		#region Fields

		private readonly int m_OrderIndex;

		#endregion Fields

		#region Constructor

		public HierarchyDecoratorOrderIndexAttribute(int orderIndex) {
			m_OrderIndex = orderIndex;
		}
		#endregion Constructor

		#region Properties

		public int OrderIndex {
			get { return m_OrderIndex; }
		}

		#endregion Properties
	}
}
