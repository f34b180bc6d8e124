/*
 * Refreshes every view listed by the page service that implements IRefreshable after the undo/redo
 * manager reports a finished undo, a finished redo or a completed abort. Handlers are attached
 * when the service starts and detached when it stops, and both happen only while the manager is
 * enabled. The IsAborting flag is shared by the abort handlers and RefreshViews, so the views are
 * refreshed once, when the abort has finished.
 */
using System;
using System.Linq;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.UI;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// Handles refreshing of Views if undo/redo was executed.
	/// Cannot do it myself bacause the Application Service cannot
	/// reference the Workbench Service.
	/// </summary>
	[Service(typeof(IUndoRedoViewRefreshService), typeof(UndoRedoViewRefreshService), "ixvivex.ui.workbench.services.undoRedoViewRefresh", "ixvivex.ui.workbench.internal")]
	public class UndoRedoViewRefreshService : Service, IUndoRedoViewRefreshService
	{
		private readonly IUndoRedoManager m_UndoRedoManager;
		private readonly IPageService m_PageService;
		bool m_IsAborting;

		public UndoRedoViewRefreshService(IUndoRedoManager undoRedoManager, IPageService pageService) 
		{
			if (undoRedoManager == null)
				throw new ArgumentNullException("undoRedoManager");
			if (pageService == null)
				throw new ArgumentNullException("pageService");

			m_UndoRedoManager = undoRedoManager;
			m_PageService = pageService;
		}

		#region Service
		protected override void StartCore()
		{
			base.StartCore();

			Register();
		}
		protected override void StopCore()
		{
			Unregister();

			base.StopCore();
		}
		private void Register()
		{
			if (m_UndoRedoManager.Enabled == true)
			{
				m_UndoRedoManager.UndoFinished += this.UndoFinished;
				m_UndoRedoManager.RedoFinished += this.RedoFinished;
				m_UndoRedoManager.Aborting += this.Aborting;
				m_UndoRedoManager.Aborted += this.Aborted;
			}
		}
		private void Unregister()
		{
			if (m_UndoRedoManager.Enabled == true)
			{
				m_UndoRedoManager.UndoFinished -= this.UndoFinished;
				m_UndoRedoManager.RedoFinished -= this.RedoFinished;
				m_UndoRedoManager.Aborting -= this.Aborting;
				m_UndoRedoManager.Aborted -= this.Aborted;
			}
		}
		#endregion
		#region Event Handling
		internal void UndoFinished(object sender, EventArgs e)
		{
			this.RefreshViews();
		}
		internal void RedoFinished(object sender, EventArgs e)
		{
			this.RefreshViews();
		}
		internal bool IsAborting
		{
			get { return m_IsAborting; }
			set { m_IsAborting = value; }
		}
		internal void Aborting(object sender, EventArgs e)
		{
			// From Aborting until Aborted, RefreshViews returns at once, so undo or redo finished
			// events in between cause no refresh.
			this.IsAborting = true;
		}
		internal void Aborted(object sender, EventArgs e)
		{
			this.IsAborting = false;

			this.RefreshViews();
		}
		#endregion
		#region Refresh
		private void RefreshViews()
		{
			if (this.IsAborting == true)
			{
				// Ignore the refreshing at this point
				return;
			}

			// The handlers are detached while the views refresh, so no manager event raised
			// meanwhile re-enters RefreshViews. They are attached again after the loop.
			this.Unregister();

			// ToList takes a copy of the views, so the loop does not iterate the live collection
			// while views refresh.
			var views = m_PageService.AvailableViews.ToList();
			foreach (var viewPart in views)
			{
				var refreshableView = viewPart.View as IRefreshable;
				if (refreshableView != null)
				{
					refreshableView.RefreshSilently();
				}
			}

			this.Register();
		}
		#endregion
	}
}
