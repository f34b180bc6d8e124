using System;

using Ixvivex.Core.Runtime.IoC;

namespace Ixvivex.Core.Runtime
{
	/// <summary>
	/// Event args for the *platform launching* event.
	/// </summary>
	public sealed class PlatformLaunchingEventArgs : EventArgs
	{
		#region Private data

		/// <summary>
		/// Readonly fields, so an event handler cannot replace the product, container or
		/// launchable.
		/// </summary>
		private readonly IProduct m_Product;
		private readonly IContainer m_Container;
		private readonly IApplicationLaunchable m_Launchable;

		#endregion

		#region Public properties

		/// <summary>
		/// The product that is launching.
		/// </summary>
		public IProduct Product { get { return m_Product; } }

		/// <summary>
		/// The IOC container for the product.
		/// </summary>
		public IContainer Container { get { return m_Container; } }

		/// <summary>
		/// The launchable that was chosen.
		/// </summary>
		public IApplicationLaunchable Launchable { get { return m_Launchable; } }

		#endregion

		#region Constructors

		/// <summary>
		/// Get the one and only constructor of <see cref="PlatformLaunchingEventArgs"/>.
		/// </summary>
		/// <param name="product">The product that is initializing.</param>
		/// <param name="launchable">The launchable that was launched.</param>
		/// <param name="container">The IOC container of the initialized product.</param>
		public PlatformLaunchingEventArgs(IProduct product, IApplicationLaunchable launchable, IContainer container)
		{
			// Arguments are stored without null checks. Note the parameter order differs from the
			// field order: launchable comes before container.
			m_Product = product;
			m_Launchable = launchable;
			m_Container = container;
		}

		#endregion
	}
}
