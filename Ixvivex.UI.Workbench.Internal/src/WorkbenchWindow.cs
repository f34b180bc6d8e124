/*
 * The main MDI window of the workbench. It forwards every key press, seen before child controls,
 * to IKeyBindingService, and at construction it configures each help context found in the
 * extension registry with the help manager. It builds its status strip from IStatusBarService:
 * every user's segments become labels keyed "user::segment", but only the labels of the focused
 * user are shown, or a single "Ready" label when no user has focus. Service events are marshaled
 * to the UI thread and ignored while the window is hidden. Building the labels waits until the
 * window is visible, which happens either on OnShown or on the first status change after that.
 * WndProc tracks minimizing and raises SessionEnding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>Represents the main window of a multi-document interface (MDI) application.</summary>
    /// <remarks>As WorkbenchWindow does not pass on the reference to the form object it is not available as a stand alone component.</remarks>
	public class WorkbenchWindow : Form, IWorkbenchWindow, IWindowStateAware
	{
	    private readonly IKeyBindingService m_KeyBindingService;
        private readonly IStatusBarService m_StatusBarService;
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly IHelpManager m_HelpManager;
	    /// <summary>
	    /// Loaded lazily on first read from the extension registry, then kept for the life of the
	    /// window.
	    /// </summary>
	    private IDictionary<string, HelpContextConfiguration> m_HelpContextConfigurationsById;
	    private bool m_StatusBarEnabled;
        /// <summary>
        /// Set only in InitializeStatusBarIfAlreadyVisible and never cleared.
        /// </summary>
        private bool m_StatusBarInitialized;
        private readonly IIconResourceService m_IconResourceService;

		/// <summary>Required designer variable.</summary>
		private IContainer components;
		private StatusStrip m_StatusStrip;
		private Panel m_Widget;
	    /// <summary>
	    /// Keyed "user::segmentName"; HandleSegmentsChanged replaces the whole dictionary each
	    /// time.
	    /// </summary>
	    private Dictionary<string, ToolStripStatusLabel> m_StripDict = new Dictionary<string, ToolStripStatusLabel>();

		/// <summary>Initializes a new instance of the WorkbenchWindow class.</summary>
		public WorkbenchWindow()
		{
			InitializeComponent();
			// The parameterless path leaves every service null; HandleKeyInput checks for that,
			// and the status bar stays disabled because StatusBarEnabled is never set.
			Initialize();
		}

        [HierarchyDecoratorCategory("Help Context Extensions by Id", "helpContextExtensionsById")]
        private IDictionary<string, HelpContextConfiguration> HelpContextConfigurationsById
        {
            get
            {
                if (m_HelpContextConfigurationsById == null)
                {
                    var supplier = new ConfigurationSupplier<HelpContextConfiguration>(m_ExtensionRegistry);
                    m_HelpContextConfigurationsById = supplier.Fetch("ixvivex.ui.ua.help.helpContexts");
                }

                return m_HelpContextConfigurationsById;
            }
        }

	    /// <summary>Initializes a new instance of the WorkbenchWindow class.</summary>
        public WorkbenchWindow(IKeyBindingService keyBindingService, IIconResourceService iconResourceService, IStatusBarService statusBarService, IExtensionRegistry extensionRegistry, IHelpManager helpManager)
			: this()
		{
		    m_KeyBindingService = keyBindingService;
	        m_IconResourceService = iconResourceService;
	        m_StatusBarService = statusBarService;
	        m_ExtensionRegistry = extensionRegistry;
		    m_HelpManager = helpManager;

		    // Double-buffered user painting; ResizeRedraw is turned off, so resizing does not
		    // force a full repaint.
		    SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, false);
            UpdateStyles();

		    // Must follow the service assignments, because the setter subscribes to
		    // m_StatusBarService. The field starts false, so this call is not skipped by the
		    // equality check.
		    StatusBarEnabled = true;

            InitializeHelpContexts();
        }

        private void InitializeHelpContexts()
        {
            foreach (HelpContextConfiguration configuration in HelpContextConfigurationsById.Values)
            {
                // Each configured context is registered against this window with its id and type.
                m_HelpManager.ConfigureHelpContext(this, configuration.Id, configuration.HelpContextType);
            }
        }

        private void Initialize()
		{
			// KeyPreview lets the form receive key events before the focused child control, so key
			// bindings work wherever focus is.
			KeyPreview = true;

			IsMdiContainer = true;
			KeyDown += HandleKeyInput;
		}

		private void HandleKeyInput(object sender, KeyEventArgs e)
		{
            if (m_KeyBindingService != null)
            {
                m_KeyBindingService.HandleKeyEvent(e);
            }
		}

		/// <summary>Processes the Closing event of the form.</summary>
		/// <param name="e">An object containing event data.</param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
            // NOTE: hack required to force losing focus for text editor and therefore
            // save applies
            Control curCtl = new Control();
            Controls.Add(curCtl);
            try
            {
                curCtl.Focus();
            }
            finally
            {
                // The temporary control is removed in finally even if Focus throws, so it never
                // stays in the window.
                Controls.Remove(curCtl);
            }

			base.OnClosing(e);
		}

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The status bar of a window that was hidden when it was enabled is built once the
            // window shows, so it reads "Ready" from the start.
            if (StatusBarEnabled && !m_StatusBarInitialized)
            {
                InitializeStatusBarIfAlreadyVisible();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Disabling unsubscribes from the service, so a closed window no longer receives
            // status events.
            StatusBarEnabled = false;
            base.OnClosed(e);
        }

	    public bool SupportsStatusBar
	    {
	        get { return true; }
	    }

        private void WireStatusbarServiceEvents()
        {
            m_StatusBarService.StatusChanged += HandleStatusChangedThreadSafe;
            m_StatusBarService.SegmentsChanged += HandleSegmentsChangedThreadSafe;
        }

        private void UnwireStatusbarServiceEvents()
        {
            m_StatusBarService.StatusChanged -= HandleStatusChangedThreadSafe;
            m_StatusBarService.SegmentsChanged -= HandleSegmentsChangedThreadSafe;
        }

	    public bool StatusBarEnabled
        {
            get { return m_StatusBarEnabled; }

            set
            {
                // The early return on an unchanged value keeps the handlers from being subscribed
                // twice or removed when they were never added.
                if (m_StatusBarEnabled == value)
                {
                    return;
                }

                m_StatusBarEnabled = value;
                // The strip is both disabled and hidden, not just greyed out.
                m_StatusStrip.Enabled = value;
                m_StatusStrip.Visible = value;

                if (m_StatusBarEnabled)
                {
                    WireStatusbarServiceEvents();
                    // If the window is hidden, labels are built when it shows or on the first
                    // status change after it becomes visible.
                    InitializeStatusBarIfAlreadyVisible();
                }
                else
                {
                    UnwireStatusbarServiceEvents();
                }
            }
        }

	    private void InitializeStatusBarIfAlreadyVisible()
	    {
            // NOTE: if not visible, we'll bail ... and we'll initialize
            // the status bar when the window shows or the status changes.
            if (Visible)
            {
                // The arguments are empty because HandleSegmentsChanged rebuilds everything from
                // the service and ignores them.
                HandleSegmentsChanged(m_StatusBarService, new StatusBarChangeEventArgs(null, null));
                m_StatusBarInitialized = true;
            }
	    }

        public object Widget
        {
            get { return m_Widget; }
        }

        #region Markup support

        private delegate void HandleChangedCallback(object statusService, StatusBarChangeEventArgs args);

        private void HandleChangedThreadSafe(object statusService, StatusBarChangeEventArgs args, HandleChangedCallback handler)
        {
            // Invoke is synchronous, so a service thread waits until the UI thread has finished
            // updating the strip.
            if (InvokeRequired)
            {
                Invoke(handler, new object[] { statusService, args });
            }
            else
            {
                handler.Invoke(statusService, args);
            }
        }

        private void HandleStatusChangedThreadSafe(object statusService, StatusBarChangeEventArgs args)
        {
            HandleChangedCallback handler = HandleStatusChanged;
            HandleChangedThreadSafe(statusService, args, handler);
        }

        private void HandleStatusChanged(object statusService, StatusBarChangeEventArgs args)
        {
            // A hidden window drops status changes; the labels are rebuilt from the service once
            // it becomes visible.
            if (!Visible)
            {
                return;
            }

            if (!m_StatusBarInitialized)
            {
                InitializeStatusBarIfAlreadyVisible();
            }

            // Uses the same "user::segmentName" key format as the labels built in
            // HandleSegmentsChanged.
            var username = args.User + "::" + args.Name;

            m_StripDict[username].Text = m_StatusBarService.GetStatusText(args.User, args.Name);
        }

        private void HandleSegmentsChangedThreadSafe(object statusService, StatusBarChangeEventArgs args)
        {
            HandleChangedCallback handler = HandleSegmentsChanged;
            HandleChangedThreadSafe(statusService, args, handler);
        }

        private void HandleSegmentsChanged(object statusService, StatusBarChangeEventArgs args)
        {
            if (!Visible)
            {
                return;
            }

            // A fresh dictionary drops the labels of segments that no longer exist.
            m_StripDict = new Dictionary<string, ToolStripStatusLabel>();

            foreach (var user in m_StatusBarService.GetUsers())
            {
                foreach (var segment in m_StatusBarService.GetStatusBarSegments(user))
                {
                    // Labels are created for every user, not only the focused one, so status
                    // changes for other users update labels that are not shown.
                    var label = new ToolStripStatusLabel
                    {
                        Name = user + "::" + segment.Name,
                        Size = new Size(120, 20),
                        Text = segment.Text,
                        Alignment = segment.Alignment == Align.Left
                            ? ToolStripItemAlignment.Left
                            : ToolStripItemAlignment.Right
                    };

                    // An icon is added only when the segment names one and the icon service can
                    // supply the bitmap; otherwise the label stays text-only.
                    if (!string.IsNullOrEmpty(segment.IconId))
                    {
                        Bitmap bitMap;
                        if (m_IconResourceService.TryGetBitmap(segment.IconId, out bitMap))
                        {
                            label.Image = bitMap;
                        }
                    }

                    m_StripDict.Add(label.Name, label);
                }
            }

            // The strip is emptied before the focused user's labels are added, so the labels of
            // the previously focused user disappear.
            m_StatusStrip.Items.Clear();

            string focusUser = m_StatusBarService.GetCurrentFocus();
            if (focusUser != null)
            {
                foreach (StatusBarSegment segment in m_StatusBarService.GetStatusBarSegments(focusUser))
                {
                    ToolStripStatusLabel label = m_StripDict[focusUser + "::" + segment.Name];
                    m_StatusStrip.Items.Add(label);
                }
            }
            else
            {
                // With no focused user, the strip shows one placeholder label with the "Ready"
                // resource text.
                var label = new ToolStripStatusLabel { Name = Properties.Resources.Empty, Size = new Size(120, 20), Text = Properties.Resources.Ready };
                m_StatusStrip.Items.Add(label);
            }

            m_StatusStrip.PerformLayout();
        }

	    #endregion

        #region Suspend Event

        /// <summary>
        /// Standard Win32 message ids, sent when the session is asked to end and when the window is
        /// resized.
        /// </summary>
        private const int WM_QUERYENDSESSION = 0x11;

        private const int WM_SIZE = 0x0005;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SIZE)
            {
                // Win32 sends WM_SIZE with a WParam of 1 (SIZE_MINIMIZED) on minimize; any other
                // resize clears the flag.
                m_MinimizeSignaled = m.WParam.ToInt32() == 1;
            }

            if (m.Msg == WM_QUERYENDSESSION)
            {
                var handler = SessionEnding;
                if (handler != null)
                {
                    // Subscribers are notified before the default window procedure handles the
                    // query.
                    handler(this, new EventArgs());
                }
            }

            base.WndProc(ref m);
        }

        public event EventHandler SessionEnding;
        private bool m_MinimizeSignaled;

        public bool IsMinimized
        {
            // True if the last WM_SIZE reported a minimize or the form's WindowState says so.
            get { return m_MinimizeSignaled || WindowState == FormWindowState.Minimized; }
        }
        #endregion

		/// <summary>Disposes the object.</summary>
		/// <param name="disposing"><b>true</b> if managed resources should be 
		/// disposed; otherwise, <b>false</b>.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the designer container is disposed here; the status service handlers are
				// removed in OnClosed through StatusBarEnabled.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( WorkbenchWindow ) );
            this.m_StatusStrip = new System.Windows.Forms.StatusStrip();
            this.m_Widget = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_StatusStrip
            // 
            this.m_StatusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources( this.m_StatusStrip, "m_StatusStrip" );
            this.m_StatusStrip.Name = "m_StatusStrip";
            this.m_StatusStrip.ShowItemToolTips = true;
            // 
            // m_Widget
            // 
            resources.ApplyResources( this.m_Widget, "m_Widget" );
            this.m_Widget.Name = "m_Widget";
            // 
            // WorkbenchWindow
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.m_Widget );
            this.Controls.Add( this.m_StatusStrip );
            this.Name = "WorkbenchWindow";
            this.ResumeLayout( false );
            this.PerformLayout();

        }

		#endregion
	}
}
