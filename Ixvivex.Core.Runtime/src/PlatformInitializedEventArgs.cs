/*
 * Event data carrying the IProduct and IContainer given at construction, exposed read-only.
 * Neither value is checked for null.
 */
using System;
using Ixvivex.Core.Runtime.IoC;

namespace Ixvivex.Core.Runtime {
	public class PlatformInitializedEventArgs : EventArgs {

		#region Constructor

		public PlatformInitializedEventArgs(IProduct product, IContainer container) {
			m_Product = product;
			m_Container = container;
		}

		#endregion Constructor

		#region Fields

		private readonly IProduct m_Product;
		private readonly IContainer m_Container;
		
		#endregion Fields

		#region Properties

		public IContainer Container {
			get { return m_Container; }
		}

		public IProduct Product {
			get { return m_Product; }
		}

		#endregion Properties
	}
}
