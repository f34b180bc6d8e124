/*
 * Holds the three collaborators of one opened editor: the controller, the visual editor and the
 * graphical object factory. They are set after construction through the Configure overloads and
 * exposed as read-only properties. Show and Close act on the view part that owns the visual
 * editor, through the page service.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Workbench;
using Ixvivex.GraphMediator.UI.Internal.Resources;

namespace Ixvivex.GraphMediator.UI.Internal
{
	/// <summary>
	/// Implementation of <see cref="IGraphModelEditor"/>.
	/// </summary>
	internal sealed class GraphModelEditor : IGraphModelEditor, IConfigurable<IGraphicalController>, IConfigurable<IGraphNetEditor>, IConfigurable<IGraphicalObjectFactory>
	{
		#region Private Fields

		private readonly IPageService m_PageService;

		private IGraphicalController m_Controller;
		private IGraphNetEditor m_VisualEditor;
		private IGraphicalObjectFactory m_GraphicalObjectFactory;

		#endregion

		#region Constructors

		public GraphModelEditor(IPageService pageService)
		{
			m_PageService = pageService;
		}

		#endregion

		#region Properties

		public IGraphicalController GraphicalController
		{
			get { return m_Controller; }
		}

		public IGraphNetEditor GraphNetEditor
		{
			get { return m_VisualEditor; }
		}

		public IGraphicalObjectFactory GraphicalObjectFactory
		{
			get { return m_GraphicalObjectFactory; }
		}

		#endregion

		#region IGraphModelEditor Members

		/// <summary>
		/// Requires that Configure(IGraphNetEditor) has already been called and that the visual
		/// editor is also an IView; otherwise the call fails.
		/// </summary>
		public void Show()
		{
			m_PageService.Show(((IView)m_VisualEditor).OwningViewPart);
		}

		public void Close()
		{
			m_PageService.ClosePart(((IView)m_VisualEditor).OwningViewPart.Id);
		}

		/// <summary>
		/// Each Configure overload replaces the stored reference, so a later call overwrites an
		/// earlier one.
		/// </summary>
		public void Configure(IGraphicalController cfg)
		{
			m_Controller = cfg;
		}

		public void Configure(IGraphNetEditor cfg)
		{
			m_VisualEditor = cfg;
		}

		public void Configure(IGraphicalObjectFactory cfg)
		{
			m_GraphicalObjectFactory = cfg;
		}
		#endregion
	}
}
