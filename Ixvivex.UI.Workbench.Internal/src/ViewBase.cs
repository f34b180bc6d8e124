using System;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// Base class for View implementations.
	/// </summary>
	/// <remarks>
	/// This class implements <see cref="IView"/> and exposes resources
	/// via an IoC container to implementing views.
	/// If the view wants to by notified of internal events it should
	/// register appropriate monitors with the services it cares about.
	/// </remarks>
	internal class ViewBase : IView
	{
		private readonly Control m_Widget;

		/// <summary>
		/// Creates a new view customized by the given configuration
		/// that is bound to the given control.
		/// </summary>
		public ViewBase(Control control)
		{
			// The control is stored as given, including null, and Widget returns the same
			// instance.
			m_Widget = control;
		}

		#region IView Members
		/// <summary>
		/// The ViewPart this view has been configured for.
		/// </summary>
		public IViewPart OwningViewPart { get; private set; }
		/// <summary>
		/// Configures the view.
		/// </summary>
		/// <param name="viewPart">The view part that is owning this view.</param>
		public void Configure(IViewPart viewPart)
		{
			// Null is rejected before the write-once check, so a null argument never uses up the
			// single assignment.
			if (viewPart == null)
			{
				throw new ArgumentNullException("viewPart");
			}

			// Only one Configure call may succeed. A second call throws
			// WriteOnceViolatedException, even with the same part, so one view instance cannot
			// serve two parts.
			if (OwningViewPart == null)
			{
				OwningViewPart = viewPart;
			}
			else
			{
				throw new WriteOnceViolatedException("ViewPart");
			}
		}
		/// <summary>
		/// Shared Widget Object.
		/// </summary>
		public Control Widget
		{
			get { return m_Widget; }
		}
		#endregion
	}
}
