/*
 * A user control that shows help pages in the anchor-aware browser, with toolbar buttons for find,
 * print preview, back and forward. DisplayHelp takes the HtmlHelpContent argument from a help
 * context and hands it to a background worker. The worker's Work handler marshals the actual
 * navigation onto the browser's thread with Invoke. While the worker is busy, only the newest
 * request is kept in m_NextHelp and is replayed from WorkDone. Each Navigated event refreshes the
 * enabled state of the back and forward buttons.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.WinForms.UA.Help
{
    public class HelpView : UserControl, IHelpDisplay
    {
        private readonly IStatusService m_StatusService;
        private readonly ILogProvider m_LogProviderOrNull;
        private ILog m_Log;
        private readonly IHelpManager m_HelpManagerOrNull;
        /// <summary>
        /// Holds the request that arrived while the worker was busy. A newer request overwrites it,
        /// so intermediate ones are dropped.
        /// </summary>
        private IHelpDisplayArgument m_NextHelp;
        private IIconResourceService m_IconResourceService;

        protected HelpView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The icon service is used unconditionally by SetImageToButton, so it must be supplied;
        /// the other dependencies may be null. Button images are set here, after this() has run
        /// InitializeComponent and created the buttons.
        /// </summary>
        public HelpView(IIconResourceService iconResourceService, IStatusService statusServiceOrNull,
                        ILogProvider logProviderOrNull, IHelpManager helpManagerOrNull)
            : this()
        {
            m_StatusService = statusServiceOrNull;
            m_LogProviderOrNull = logProviderOrNull;
            m_HelpManagerOrNull = helpManagerOrNull;
            m_IconResourceService = iconResourceService;
            SetImageToButton(@"defaulticons.find.png", searchButton);
            SetImageToButton(@"defaulticons.printer.png", printPreviewButton);
            SetImageToButton(@"defaulticons.arrow_left.png", goBackButton);
            SetImageToButton(@"defaulticons.arrow_right.png", goForwardButton);
        }

        /// <summary>
        /// If the bitmap is not found, the button switches to text display, so it still shows its
        /// resource text instead of an empty image.
        /// </summary>
        private void SetImageToButton(string id, ToolStripItem button)
        {
            System.Drawing.Bitmap bitmap;
            if (m_IconResourceService.TryGetBitmap(id, out bitmap))
            {
                button.Image = bitmap;
                button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            } 
            else
            {
                button.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }
        }

        /// <summary>
        /// Created on first access and cached. A NullLog is used when no provider was given.
        /// </summary>
        private ILog Log
        {
            get
            {
                return m_Log ?? (m_Log = m_LogProviderOrNull != null
                                             ? m_LogProviderOrNull.GetLogger(GetType())
                                             : new NullLog());
            }
        }

        public string Id { get; protected set; }

        #region HelpView methods

        /// <summary>
        /// After Dispose the worker is null, so requests are ignored. Example: if A is running and
        /// B then C arrive, only C is kept and shown after A finishes. Clearing m_NextHelp before
        /// starting prevents a finished request from being replayed.
        /// </summary>
        private void DisplayRequestedHelp(IHelpDisplayArgument helpDisplayArgument)
        {
            var backgroundWorker = m_BackgroundWorker;
            if (backgroundWorker == null)
            {
                return;
            }
            if (backgroundWorker.IsBusy)
            {
                m_NextHelp = helpDisplayArgument;
                return;
            }
            m_NextHelp = null;
            backgroundWorker.RunWorkerAsync(helpDisplayArgument);
        }

        public void DisplayHelp(IHelpContext context)
        {
            IHelpDisplayArgument helpDisplayArgument;
            // Contexts whose user data lacks an HtmlHelpContent value are ignored.
            if (Parameter.TryFindValueForParameter(context.HelpContextData.UserData, "HtmlHelpContent", out helpDisplayArgument))
            {
                DisplayRequestedHelp(helpDisplayArgument);
            }
        }

        private delegate void InsertContent(IHelpDisplayArgument helpDisplayArgument);

        private void WorkDone(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_NextHelp != null)
            {
                DisplayRequestedHelp(m_NextHelp);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It returns early if this control or the browser is being or
        /// has been disposed. Invoke blocks until UpdateContentMethod finishes on the browser's
        /// thread, so the worker stays busy until navigation has started.
        /// </summary>
        private void Work(object sender, DoWorkEventArgs e)
        {
            var UpdateContent = new InsertContent(UpdateContentMethod);
            if (IsDisposed || Disposing)
            {
                return;
            }
            if (m_Browser.Disposing || m_Browser.IsDisposed)
            {
                return;
            }
            m_Browser.Invoke(UpdateContent, e.Argument);
        }

        /// <summary>
        /// For local help, the anchor is appended after '#', e.g. "topic.html" with anchor "intro"
        /// becomes "topic.html#intro". For external help, navigation happens only when the
        /// browser's current Url differs, so repeating a request does not reload the page.
        /// </summary>
        private void UpdateContentMethod(IHelpDisplayArgument helpDisplayArgument)
        {
            if (helpDisplayArgument.Location.Equals(HelpLocation.Local))
            {
                var uri = helpDisplayArgument.LocalFilename;
                if (!string.IsNullOrEmpty(helpDisplayArgument.LocalAnchor))
                {
                    uri += "#" + helpDisplayArgument.LocalAnchor;
                }
                m_Browser.Navigate(uri);
            }
            else
            {
                if (m_Browser.Url == null || !m_Browser.Url.Equals(helpDisplayArgument.ExternalUrl))
                {
                    m_Browser.Navigate(helpDisplayArgument.ExternalUrl);
                }
            }
        }

        /// <summary>
        /// Invoke lets derived classes call this from any thread.
        /// </summary>
        protected void DisplayDefaultHelp(string filename)
        {
            m_Browser.Invoke(new MethodInvoker(() => m_Browser.Navigate(filename)));
        }

        /// <summary>
        /// Resolves fileName under a "help" folder next to the executable, e.g. "index.html"
        /// becomes "&lt;exe dir&gt;\help\index.html". It throws if the executable's directory
        /// cannot be determined.
        /// </summary>
        protected static string ToAbsolutePath(string fileName)
        {
            var path = Path.GetDirectoryName(Application.ExecutablePath);
            if (string.IsNullOrEmpty(path))
            {
                throw new InvalidOperationException("Application executable path is not assigned.");
            }
            return Path.Combine(path, Path.Combine("help", fileName));
        }

        private void SearchButtonClick(object sender, EventArgs e)
        {
            Focus();
            // Focus first so that the Ctrl+F keystroke reaches this control and the browser's find
            // function inside it.
            SendKeys.Send("^f");
        }

        private void PrintPreviewButtonClick(object sender, EventArgs e)
        {
            m_Browser.ShowPrintPreviewDialog();
        }

        protected void UnregisterHelpDisplay()
        {
            if (HelpManagerOrNull != null)
            {
                HelpManagerOrNull.UnregisterHelpDisplay(Id);
            }
        }

        public Control Widget
        {
            get { return this; }
        }

        protected IHelpManager HelpManagerOrNull
        {
            get { return m_HelpManagerOrNull; }
        }

        #endregion

        private void GoBackButtonClick(object sender, EventArgs e)
        {
            Widget.Focus();
            // Because m_Browser is typed as the subclass, CanGoBack and GoBack here use its own
            // history stacks.
            if (m_Browser.CanGoBack)
            {
                m_Browser.GoBack();
            }
        }

        private void GoForwardButtonClick(object sender, EventArgs e)
        {
            Widget.Focus();
            if (m_Browser.CanGoForward)
            {
                m_Browser.GoForward();
            }
        }

        private void UpdateBrowserNavigationButtons()
        {
            // The browser subscribed its own Navigated handler in its constructor, before
            // InitializeComponent attached BrowserNavigated. Its stacks are therefore updated
            // before these flags are read.
            goBackButton.Enabled = m_Browser.CanGoBack;
            goForwardButton.Enabled = m_Browser.CanGoForward;
        }

        private void BrowserNavigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            UpdateBrowserNavigationButtons();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.ComponentModel.BackgroundWorker m_BackgroundWorker;
        private ToolStrip toolStrip1;
        private ToolStripButton searchButton;
        private ToolStripButton printPreviewButton;
        private ToolStripContainer toolStripContainer1;
        private SupportAnchorNavigationWebBrowser m_Browser;
        private ToolStripButton goBackButton;
        private ToolStripButton goForwardButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_BackgroundWorker != null)
                {
                    // Nulling the worker makes later DisplayRequestedHelp calls return early
                    // instead of using a disposed worker.
                    m_BackgroundWorker.Dispose();
                    m_BackgroundWorker = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpView));
            this.m_BackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.searchButton = new System.Windows.Forms.ToolStripButton();
            this.printPreviewButton = new System.Windows.Forms.ToolStripButton();
            this.goBackButton = new System.Windows.Forms.ToolStripButton();
            this.goForwardButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.m_Browser = new SupportAnchorNavigationWebBrowser();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_BackgroundWorker
            // 
            this.m_BackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Work);
            this.m_BackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.WorkDone);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AllowMerge = false;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.searchButton,
            this.printPreviewButton,
            this.goBackButton,
            this.goForwardButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // searchButton
            // 
            this.searchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.searchButton, "searchButton");
            this.searchButton.Name = "searchButton";
            this.searchButton.Click += new System.EventHandler(this.SearchButtonClick);
            // 
            // printPreviewButton
            // 
            this.printPreviewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.printPreviewButton, "printPreviewButton");
            this.printPreviewButton.Name = "printPreviewButton";
            this.printPreviewButton.Click += new System.EventHandler(this.PrintPreviewButtonClick);
            // 
            // goBackButton
            // 
            this.goBackButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.goBackButton, "goBackButton");
            this.goBackButton.Name = "goBackButton";
            this.goBackButton.Click += new System.EventHandler(this.GoBackButtonClick);
            // 
            // goForwardButton
            // 
            this.goForwardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.goForwardButton, "goForwardButton");
            this.goForwardButton.Name = "goForwardButton";
            this.goForwardButton.Click += new System.EventHandler(this.GoForwardButtonClick);
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.m_Browser);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // m_Browser
            // 
            this.m_Browser.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.m_Browser, "m_Browser");
            this.m_Browser.IsWebBrowserContextMenuEnabled = false;
            this.m_Browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.m_Browser.Name = "m_Browser";
            this.m_Browser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.BrowserNavigated);
            // 
            // HelpView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "HelpView";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
