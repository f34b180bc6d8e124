using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// A view part is a pane displayed in a page, which participates in the activation, selection and drag and drop mechanism.
	/// </summary>
	internal class ViewPart : WorkbenchPart, IViewPart
	{
		#region Member fields
		private readonly ViewConfiguration m_Configuration;
		private readonly IObjectBuilderService m_ObjectBuilderService;
		private readonly ISelectionService m_SelectionService;
		private readonly IPageService m_PageService;
		/// <summary>
		/// Filled once in BuildView, then disposed and cleared in Dispose.
		/// </summary>
		private readonly Dictionary<string, IToolbarPart> m_Toolbars = new Dictionary<string, IToolbarPart>();
		private readonly ILogProvider m_LogProvider;
		private IView m_View;
		private bool m_Dirty;
		private bool m_RaiseSelectionOnFocus = true;
		/// <summary>
		/// Starts as the configuration name. When it is null or empty, Name falls back to the base
		/// name.
		/// </summary>
		private string m_Name;
		private ISelectionProvider m_SelectionProvider;
		private ILog m_Log;
		#endregion
		#region IPart Members
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ViewPart(ViewConfiguration cfg, IObjectBuilderService builderService, ISelectionService selectionService, IPageService pageService, ILogProvider logProvider, IUndoRedoManager undoRedoManager)
			: base(undoRedoManager)
		{
			if (cfg == null)
			{
				throw new ArgumentNullException("cfg");
			}
			if (builderService == null)
			{
				throw new ArgumentNullException("builderService");
			}
			if (selectionService == null)
			{
				throw new ArgumentNullException("selectionService");
			}
			if (pageService == null)
			{
				throw new ArgumentNullException("pageService");
			}
			if (logProvider == null)
			{
				throw new ArgumentNullException("logProvider");
			}

			m_Configuration = cfg;
			m_Name = cfg.Name;
			m_ObjectBuilderService = builderService;
			m_SelectionService = selectionService;
			m_PageService = pageService;
			// The page service holds a reference to this part through this handler until Dispose
			// detaches it.
			m_PageService.SelectedPartChanged += HandleSelectedPartChanged;
			m_LogProvider = logProvider;
			this.Layout = new WorkbenchPartLayout(cfg.DefaultAreas);
		}
		/// <summary>
		/// Handle dirty state.
		/// </summary>
		public void HandleDirtyState()
		{
			// This uses the field rather than View, so no view is built here. The widget is
			// consulted only after the view exists. If neither is IDirtyStateAware, Dirty keeps
			// its old value and a warning is logged.
			IDirtyStateAware dirtyStateAware = m_View as IDirtyStateAware;
			if (dirtyStateAware != null)
			{
				m_Dirty = dirtyStateAware.HandleDirtyState();
				return;
			}
			if (m_View != null)
			{
				dirtyStateAware = this.Widget as IDirtyStateAware;
				if (dirtyStateAware != null)
				{
					m_Dirty = dirtyStateAware.HandleDirtyState();
					return;
				}
			}
			if (Log.IsWarnEnabled == true)
			{
				Log.WarnFormat(CultureInfo.InvariantCulture, "Cannot handle dirty state. The View Part '{0}' is Dirty: {1}", base.Id, this.Dirty);
			}
		}
		/// <summary>
		/// Dirty state.
		/// </summary>
		public bool Dirty
		{
			get { return m_Dirty; }
			set { m_Dirty = value; }
		}
		/// <summary>
		/// Single instance flag.
		/// </summary>
		bool IViewPart.SingleInstance 
		{
			get { return m_Configuration.SingleInstance; }
		}
		/// <summary>
		/// Configuration Xml.
		/// </summary>
		public string ConfigurationXml 
		{
			get
			{
				return m_Configuration.ConfigurationXml;
			}
		}
		/// <summary>
		/// Is this selected.
		/// </summary>
		public bool Selected { get; private set; }
		/// <summary>
		/// Notify when selection is received.
		/// </summary>
		private event EventHandler GotSelected;
		/// <summary>
		/// Event listener for selection received event.
		/// </summary>
		public event EventHandler SelectionReceived
		{
			add
			{
				this.GotSelected += value;
			}
			remove
			{
				this.GotSelected -= value;
			}
		}
		/// <summary>
		/// Raise selection received event.
		/// </summary>
		private void RaiseGotSelected()
		{
			if (this.GotSelected != null)
			{
				this.GotSelected(this, new EventArgs());
			}
		}
		/// <summary>
		/// Notify when selection is lost.
		/// </summary>
		private event EventHandler InnerSelectionLost;
		/// <summary>
		/// Even listener for selection lost event.
		/// </summary>
		public event EventHandler SelectionLost
		{
			add
			{
				this.InnerSelectionLost += value;
			}
			remove
			{
				this.InnerSelectionLost -= value;
			}
		}
		/// <summary>
		/// Raise selection lost event.
		/// </summary>
		private void RaiseSelectionLost()
		{
			if (this.InnerSelectionLost != null)
			{
				this.InnerSelectionLost(this, new EventArgs());
			}
		}
		/// <summary>
		/// Events fire only on a change. A repeated notification for this part raises nothing, and
		/// a later notification for another part raises SelectionLost once.
		/// </summary>
		private void HandleSelectedPartChanged(object sender, WorkbenchPartEventArgs e)
		{
			if (this.Selected == false)
			{
				if (e.Part == this)
				{
					this.Selected = true;
					this.RaiseGotSelected();
				}
			}
			else
			{
				if (e.Part != this)
				{
					this.Selected = false;
					this.RaiseSelectionLost();
				}
			}
		}

		public IDictionary<string, string> ConfigurationBag
		{
			get { return m_Configuration.ConfigurationBag; }
		}
		/// <summary>
		/// The type id of the view.
		/// </summary>
		public override string TypeId
		{
			// The configuration Id takes precedence, and the base value is used only when that Id
			// is empty. The same value is used as the selection provider id.
			get
			{
				if (String.IsNullOrEmpty(m_Configuration.Id))
				{
					return base.TypeId;
				}
				return m_Configuration.Id;
			}
		}
		#endregion
		#region WorkbenchPart Overrides
		/// <summary>
		/// Determines the visibility of the part.
		/// </summary>
		public override bool Visible
		{
			get
			{
				// Reading or setting visibility goes through View, which builds the view on first
				// use. A null widget reads as hidden, and setting it does nothing.
				return this.Widget != null && this.Widget.Visible == true;
			}
			set
			{
				if (this.Widget != null)
				{
					this.Widget.Visible = value;
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			// This guard makes repeated disposal a no-op apart from the base call. The page
			// handler is detached first, then the view, the selection provider and the toolbars
			// are released.
			if (disposing == true && this.State != WorkbenchPartState.Disposed)
			{
				this.State = WorkbenchPartState.Disposing;

				m_PageService.SelectedPartChanged -= HandleSelectedPartChanged;

				IDisposable disposable = m_View as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}

				if (m_SelectionProvider != null)
				{
					m_SelectionService.Unregister(m_SelectionProvider);
					m_SelectionProvider = null;
				}
				m_View = null;
				foreach (IToolbarPart toolbar in m_Toolbars.Values)
				{
					toolbar.Dispose();
				}
				m_Toolbars.Clear();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region IViewPart Members
		/// <summary>
		/// The view that is managed by the part.
		/// </summary>
		public IView View
		{
			get
			{
				// The view is built on first access, and OnWidgetPartCreated runs once with its
				// widget. A view assigned through the internal setter skips both steps, and no
				// toolbar parts are created for it.
				if (m_View == null)
				{
					BuildView();
					this.OnWidgetPartCreated(this.Widget);
				}
				return m_View;
			}
			internal set
			{
				m_View = value;
			}
		}
		/// <summary>
		/// The Widget object of the view.
		/// </summary>
		public Control Widget
		{
			get
			{
				return this.View.Widget;
			}
		}
		/// <summary>
		/// Toolbars of the view.
		/// </summary>
		public ICollection<IToolbarPart> Toolbars
		{
			get
			{
				return m_Toolbars.Values;
			}
		}
		/// <summary>
		/// Icon Id for the view.
		/// </summary>
		public string IconId
		{
			get
			{
				return m_Configuration.IconId;
			}
		}
		#endregion
		#region Helpers
		private void BuildView()
		{
			if (m_View == null)
			{
				this.State = WorkbenchPartState.Constructing;

				foreach (ToolbarConfiguration toolbarConfiguration in m_Configuration.Toolbars)
				{
					// Dictionary.Add throws if two toolbar configurations share an Id.
					m_Toolbars.Add(toolbarConfiguration.Id, new ToolbarPart(toolbarConfiguration, this.UndoRedoManager));
				}

				m_View = m_ObjectBuilderService.BuildTransient<IView>(m_Configuration.Implementation);
				// ViewBase allows only one Configure call, so a built view cannot be handed to a
				// second part.
				m_View.Configure(this);
				String.Format(CultureInfo.InvariantCulture,
					"This ViewPart was configured for view '{0}'. Please make sure the OwningViewPart is set to the given IViewPart when '{1}'.Configure(IViewPart owningViewPart) is called.",
					this.Id, m_View.GetType());

				// Stays null when the view does not implement ISelectionAware.
				this.SelectionAware = m_View as ISelectionAware;

				this.State = WorkbenchPartState.Constructed;
			}
			else
			{
				throw new InvalidOperationException(
					String.Format(CultureInfo.InvariantCulture, "Can't create controller/view with id '{0}' twice. Get a new part instead.", this.Id));
			}
		}
		#endregion
		#region ISelectionProvider

		public bool RaiseSelectionOnFocus
		{
			get { return m_RaiseSelectionOnFocus; }
			set { m_RaiseSelectionOnFocus = value; }
		}
		public ISelectionAware SelectionAware { get; private set; }
		/// <summary>
		/// Is this part selection aware.
		/// </summary>
		private bool IsSelectionAware
		{
			get
			{
				return this.SelectionAware != null;
			}
		}
		/// <summary>
		/// Focus on this selection.
		/// </summary>
		public void Focus()
		{
			if (RaiseSelectionOnFocus == true)
			{
				// The current selection is republished through this part's provider. Any other
				// selection kind, including null, is published as empty.
				var selection = GetCurrentSelection();
				if (selection is ObjectSelection)
				{
					Select(((IObjectSelection)selection).SelectedElement);
				}
				else
				{
					if (selection is StructuredSelection)
					{
						var elements = new List<object>();
						foreach (object element in ((IStructuredSelection)selection).SelectedElements)
						{
							elements.Add(element);
						}
						Select(elements.ToArray());
					}
					else
					{
						Select(new object[0]);
					}
				}
			}
			// Widget focus happens only in the Constructed state. After Hide or Recover the state
			// is Hidden or Recovered, so only the selection step runs.
			if (this.State == WorkbenchPartState.Constructed)
			{
				this.View.Widget.Focus();
			}
		}
		/// <summary>
		/// The name of the view.
		/// </summary>
		public override string Name
		{
			get
			{
				if (!string.IsNullOrEmpty(m_Name))
				{
					return m_Name;
				}
				return base.Name;
			}
			set
			{
				// PropertyChanged is raised only on an actual change. Setting null or empty makes
				// the getter fall back to the base name.
				if (m_Name != value)
				{
					string oldValue = m_Name;
					m_Name = value;
					OnNameChanged(oldValue, value);
				}
			}
		}

		protected virtual void OnNameChanged(string oldValue, string newValue)
		{
			var eventHandler = PropertyChanged;

			if (eventHandler != null)
			{
				eventHandler(this, new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}
		}
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Selection provider of the view.
		/// </summary>
		private ISelectionProvider SelectionProvider
		{
			get
			{
				if (m_SelectionProvider == null)
				{
					// Created and registered with the selection service the first time any
					// selection member is used, including subscribing to SelectionChanged. Dispose
					// unregisters it.
					m_SelectionProvider = new SelectionProvider(this.TypeId);
					m_SelectionService.Register(m_SelectionProvider);
				}
				return m_SelectionProvider;
			}
		}
		/// <summary>
		/// Id of the selection provider.
		/// </summary>
		public string SelectionProviderId
		{
			get
			{
				return this.TypeId;
			}
		}
		/// <summary>
		/// Event listener for selection change event.
		/// </summary>
		public event EventHandler<SelectionChangeEventArgs> SelectionChanging
		{
			add
			{
				this.SelectionProvider.SelectionChanging += value;
			}
			remove
			{
				this.SelectionProvider.SelectionChanging -= value;
			}
		}
		/// <summary>
		/// Event listener for selection changed event.
		/// </summary>
		public event EventHandler<SelectionChangeEventArgs> SelectionChanged
		{
			add
			{
				this.SelectionProvider.SelectionChanged += value;
			}
			remove
			{
				this.SelectionProvider.SelectionChanged -= value;
			}
		}
		/// <summary>
		/// Get current selection of this provider.
		/// </summary>
		/// <returns></returns>
		public ISelection GetCurrentSelection()
		{
			// Until the view is built, SelectionAware is null, so the part's own provider answers.
			if (this.IsSelectionAware == false)
			{
				return this.SelectionProvider.GetCurrentSelection();
			}
			return this.SelectionAware.GetCurrentSelection();
		}
		/// <summary>
		/// Select current selection.
		/// </summary>
		public void Select(params object[] objects)
		{
			this.SelectionProvider.Select(objects);
		}
		/// <summary>
		/// Configure this provider.
		/// </summary>
		/// <param name="cfg">Configuration.</param>
		public void Configure(ISelectionProvider cfg)
		{
			// An existing provider is unregistered first, and the call then repeats with the slot
			// empty.
			if (m_SelectionProvider == null)
			{
				m_SelectionProvider = cfg;
			}
			else
			{
				m_SelectionService.Unregister(m_SelectionProvider);
				m_SelectionProvider = null;
				this.Configure(cfg);
			}
		}
		#endregion
		#region The one and only Logargunga
		protected ILog Log
		{
			get
			{
				// One logger is created per instance on first use, named after the runtime type.
				return m_Log ?? (m_Log = m_LogProvider.GetLogger(this.GetType()));
			}
		}
		#endregion

		public bool DisableClose
		{
			get { return m_Configuration.DisableClose; }
		}
		#region Object overrides
		/// <summary>
		/// The human readable description of this instance.
		/// </summary>
		public override string ToString()
		{
			// This reads the field, so calling ToString never builds the view.
			if (m_View != null)
			{
				return string.Format("{0} [{1}]", Id, m_View);
			}
			return Id;
		}
		#endregion

		#region State changes
		/// <summary>
		/// Handle state changes of to hidden state
		/// </summary>
		public void Hide()
		{
			// If HideCore throws, State is left at Hiding. Recover follows the same pattern with
			// Recovering.
			this.State = WorkbenchPartState.Hiding;
			this.HideCore();
			this.State = WorkbenchPartState.Hidden;
		}

		protected virtual void HideCore()
		{
		}

		/// <summary>
		/// Recover (unminimize) view.
		/// </summary>
		public void Recover()
		{
			this.State = WorkbenchPartState.Recovering;
			this.RecoverCore();
			this.State = WorkbenchPartState.Recovered;
		}

		protected virtual void RecoverCore()
		{
		}
		#endregion
	}
}
