using System;

namespace Ixvivex.Core.Runtime
{
	/// <summary>
	/// Event args for the *platform launched* event.
	/// </summary>
	public class PlatformLaunchedEventArgs : EventArgs
	{
		#region Private data

		/// <summary>
		/// Filled only by the constructor, so the values never change after construction.
		/// </summary>
		private IProduct m_Product;
		private IApplicationLaunchable m_Launchable;
		/// <summary>
		/// The exit code is stored as passed. The constructor gives no meaning to any particular
		/// value.
		/// </summary>
		private int m_ExitCode;

		#endregion

		#region Public properties

		/// <summary>
		/// The product being launched.
		/// </summary>
		public IProduct Product { get { return m_Product; } }

		/// <summary>
		/// The launchable being started.
		/// </summary>
		public IApplicationLaunchable Launchable { get { return m_Launchable; } }

		/// <summary>
		/// The exit code.
		/// </summary>
		public int ExitCode { get { return m_ExitCode; } }

		#endregion

		#region Constructors

		/// <summary>
		/// Get the one and only constructor of <see cref="PlatformLaunchedEventArgs"/>.
		/// </summary>
		/// <param name="product">The product that was launched.</param>
		/// <param name="launchable">The launchable that was launched.</param>
		/// <param name="exitCode">The exit code of the launched application.</param>
		public PlatformLaunchedEventArgs(IProduct product, IApplicationLaunchable launchable, int exitCode)
		{
			// Arguments are stored without null checks.
			m_Product = product;
			m_Launchable = launchable;
			m_ExitCode = exitCode;
		}

		#endregion
	}
}
