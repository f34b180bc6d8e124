/*
 * Shows a local HTML welcome page in an embedded WebBrowser and fills marked elements in it with
 * content from content providers. Configure(IViewPart) must be called once after construction: it
 * picks the page, scans the page file for elements whose id starts with "cp::", gives those ids to
 * an HtmlPageContentUpdater, and navigates. Each time a document finishes loading, the updater is
 * asked to update. Each ContentChanged result goes through a single BackgroundWorker, which
 * marshals it back to the browser's thread to replace that element's inner HTML. Changes that
 * arrive while the worker is busy wait in a queue. Links with schemes the browser should not load
 * are handed to IUriService instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Workbench.Internal.Views
{
    internal class DefaultPageView : Control, IView
    {
        private readonly IUriService m_UriService;
        private readonly IStatusService m_StatusService;
        private readonly IContentProviderManager m_ContentProviderManager;

        /// <summary>
        /// Filled once from the index page, in order of appearance and with duplicates kept, before
        /// the updater that receives it is created.
        /// </summary>
        private readonly IList<string> m_ContentProviderIds = new List<string>();

        /// <summary>
        /// Resolved against the application's startup folder; InitializeIndexPage replaces it when
        /// the configuration bag has an "indexpage" entry.
        /// </summary>
        private Uri m_IndexPage = new Uri(Path.Combine(Application.StartupPath, WelcomePath));

        private const string WelcomePath = @"welcome\dynamicStartPage.html";

        /// <summary>
        /// FIFO queue of content changes that arrived while the worker was running;
        /// RunWorkerCompleted takes one at a time from the front.
        /// </summary>
        private readonly IList<ContentChangedEventArgs> m_WebbrowserJoblist = new List<ContentChangedEventArgs>();

        /// <summary>
        /// The lazy group stops at the first closing quote, and either quote style is accepted, so
        /// both id="cp::news" and id='cp::news' yield "news"; Singleline lets the group span line
        /// breaks.
        /// </summary>
        private readonly Regex m_Proc = new Regex("id=['\"]cp::(?<id>.*?)['\"]", RegexOptions.Singleline);

        private const string ContentProviderPrefix = @"cp::";

        /// <summary>
        /// Only these schemes are loaded by the browser itself; any other scheme is routed to
        /// IUriService and the navigation is cancelled.
        /// </summary>
        private readonly List<string> m_SupportedSchemes = new List<string>(new[]
        {
            Uri.UriSchemeFile,
            Uri.UriSchemeHttp,
            Uri.UriSchemeHttps,
            Uri.UriSchemeFtp
        });

        private ICheatSheetContentUpdater m_HtmlPageContentUpdater;

        private IContainer components;
        private WebBrowser webBrowser1;
        private BackgroundWorker m_BackgroundWorker;

        public DefaultPageView(IUriService uriService, IStatusService statusService, IContentProviderManager contentProviderManager)
        {
            m_UriService = uriService;
            m_StatusService = statusService;
            m_ContentProviderManager = contentProviderManager;

            InitializeComponent();
            // Browser keyboard shortcuts are turned off so they do not act inside the view.
            webBrowser1.WebBrowserShortcutsEnabled = false;
        }

        private void Configure()
        {
            // The order matters: the ids are read from whichever page file is chosen here, and the
            // updater must exist before navigation, because OnDocumentCompleted calls it.
            InitializeIndexPage();
            InitializeContentProviderIds();

            m_HtmlPageContentUpdater = new HtmlPageContentUpdater(m_ContentProviderIds, m_ContentProviderManager);
            m_HtmlPageContentUpdater.ContentChanged += HtmlPageContentUpdaterContentChanged;

            NavigateIndexPage();
        }

        private void NavigateIndexPage()
        {
            // The Uri was built from a local path, so OriginalString is that path. A missing file
            // is reported as a failed operation instead of being loaded.
            if (File.Exists(m_IndexPage.OriginalString))
            {
                webBrowser1.Navigate(m_IndexPage);
            }
            else
            {
                m_StatusService.HandleStatus(Status.CreateOperationFailed(string.Format("The welcome page at '{0}' does not exist.", m_IndexPage.OriginalString)));
            }
        }

        private void InitializeIndexPage()
        {
            string relPath;
            if (OwningViewPart.ConfigurationBag.TryGetValue("indexpage", out relPath))
            {
                // Path.Combine returns relPath unchanged when it is already rooted, so an absolute
                // path in the configuration is also accepted.
                m_IndexPage = new Uri(Path.Combine(Application.StartupPath, relPath));
            }
        }

        private void InitializeContentProviderIds()
        {
            var filename = m_IndexPage.OriginalString;
            if (!File.Exists(filename))
            {
                // With no file the id list stays empty, and NavigateIndexPage reports the missing
                // page afterwards.
                return;
            }

            var input = File.ReadAllText(filename);
            
            for (var m = m_Proc.Match(input); m.Success; m = m.NextMatch())
            {
                var id = m.Groups["id"].Value;

                m_ContentProviderIds.Add(id);
            }
        }

        private void HtmlPageContentUpdaterContentChanged(object sender, ContentChangedEventArgs e)
        {
            // Only one worker run is active at a time, so page insertions never overlap.
            if (m_BackgroundWorker.IsBusy)
            {
                m_WebbrowserJoblist.Add(e);
            }
            else
            {
                m_BackgroundWorker.RunWorkerAsync(e);
            }
        }

        private void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            m_HtmlPageContentUpdater.UpdateContent();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnWebBrowserNavigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                // Uri.Scheme is lowercase, like the UriScheme constants. For a "mailto:" link,
                // IUriService handles it, a failure is reported, and the browser never loads it,
                // whether or not handling succeeded.
                if (!CanHandle(e.Url.Scheme))
                {
                    var status = m_UriService.Handle(e.Url);
                    if (!status.Succeeded)
                    {
                        m_StatusService.HandleStatus(status);
                    }

                    e.Cancel = true;
                }
            }
            catch(Exception exception)
            {
                // Any exception from the scheme check or the handler is reported, and the
                // navigation is cancelled.
                m_StatusService.HandleStatus(Status.CreateOperationFailed("Failed to navigate to " + e.Url + ".", exception));
                e.Cancel = true;
            }
        }

        private bool CanHandle(string scheme)
        {
            return m_SupportedSchemes.Contains(scheme);
        }

        #region IView Members

        public IViewPart OwningViewPart
        {
            get;
            private set;
        }

        public void Configure(IViewPart owningViewPart)
        {
            if (owningViewPart == null)
            {
                throw new ArgumentNullException("owningViewPart");
            }

            // Write-once: a second call throws before Configure() runs again, so the provider ids
            // are never scanned and added twice.
            if (OwningViewPart == null)
            {
                OwningViewPart = owningViewPart;
            }
            else
            {
                throw new WriteOnceViolatedException("OwningViewPart");
            }

            Configure();
        }

        public Control Widget
        {
            get { return this; }
        }
        #endregion

        private delegate void InsertContent(string htmlId, string content);

        private void Work(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread and only unpacks the event. The synchronous Invoke below
            // makes the browser's thread do the DOM change, and the worker finishes only after the
            // insertion is done.
            var providerId = ((ContentChangedEventArgs)e.Argument).ContentProviderId;
            var content = ((ContentChangedEventArgs)e.Argument).ContentValue;

            var myDelegate = new InsertContent(InsertContentMethod);
            var args = new object[]
            {
                providerId,
                content
            };

            webBrowser1.Invoke(myDelegate, args);
        }

        private void InsertContentMethod(string providerId, string content)
		{
			// The element is looked up with the same "cp::" prefix the regex matched, so provider
			// id "news" targets the element whose id is "cp::news".
			webBrowser1.Document.All[ContentProviderPrefix + providerId].InnerHtml = content;
		}

		private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            if (m_WebbrowserJoblist.Count > 0)
			{
                // The oldest queued change is started next, so changes reach the page in the order
                // they arrived.
                var job = m_WebbrowserJoblist[0];
                m_WebbrowserJoblist.RemoveAt(0);
			    m_BackgroundWorker.RunWorkerAsync(job);
			}
		}

        private static void OnKeyDown( object sender, KeyEventArgs e )
        {
            if ( e != null )
            {
                // Every key press on the view is marked handled.
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            webBrowser1 = new WebBrowser();
            SuspendLayout();
            // 
            // webBrowser1
            // 
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.Location = new Point(0, 0);
            webBrowser1.MinimumSize = new Size(20, 20);
            webBrowser1.Name = "webBrowser1";
            webBrowser1.Size = new Size(332, 296);
            webBrowser1.TabIndex = 0;
            webBrowser1.Navigating += OnWebBrowserNavigating;
            webBrowser1.DocumentCompleted += OnDocumentCompleted;
            // 
            // m_BackgroundWorker
            // 
            m_BackgroundWorker = new BackgroundWorker();
            m_BackgroundWorker.DoWork += Work;
            m_BackgroundWorker.RunWorkerCompleted += RunWorkerCompleted;
            // 
            // DefaultPageView
            // 
            Controls.Add(webBrowser1);
            Name = "StartPageView";
            Size = new Size(332, 296);
            KeyDown += OnKeyDown;
            ResumeLayout(false);
        }
    }
}
