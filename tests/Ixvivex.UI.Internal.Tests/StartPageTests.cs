/*
 * Checks the start-page HTML content providers, each looked up by id through the content provider
 * manager. FeedServer runs an HttpListener on a free local port, answers every request with the
 * same RSS body and records request paths, so the RSS provider can be pointed at it through the
 * product's home URL. The recent-files check starts two platforms in turn: the entry added in the
 * first is read back by the second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.UI.Internal.UA.CheatSheet;
using Ixvivex.UI.UA.CheatSheet;
using Xunit;

namespace Ixvivex.UI.Internal.Tests
{
    /// <summary>
    /// The start-page content providers.
    /// </summary>
    public class StartPageTests
    {
        /// <summary>
        /// Serves an RSS feed on this machine.
        /// </summary>
        private sealed class FeedServer : IDisposable
        {
            private readonly HttpListener m_Listener = new HttpListener();
            /// <summary>
            /// Filled by the listener thread under a lock on the list itself and read by the test
            /// after the content is built.
            /// </summary>
            public readonly List<string> Requests = new List<string>();

            public FeedServer(string feed)
            {
                // Port 0 lets the system pick a free port; the probe is stopped at once so
                // HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Address = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                // HttpListener prefixes must end with a slash.
                m_Listener.Prefixes.Add(Address + "/");
                m_Listener.Start();
                // A background thread does not keep the process alive if the listener is never
                // closed.
                new Thread(() =>
                               {
                                   while (m_Listener.IsListening)
                                   {
                                       HttpListenerContext context;
                                       try
                                       {
                                           // GetContext blocks until a request arrives; once
                                           // Dispose closes the listener it throws, which ends the
                                           // thread.
                                           context = m_Listener.GetContext();
                                       }
                                       catch (Exception)
                                       {
                                           return;
                                       }
                                       lock (Requests)
                                       {
                                           Requests.Add(context.Request.Url.AbsolutePath);
                                       }
                                       // The body is the same feed whatever path was requested.
                                       byte[] body = Encoding.UTF8.GetBytes(feed);
                                       context.Response.ContentType = "application/rss+xml";
                                       context.Response.OutputStream.Write(body, 0, body.Length);
                                       // Closing the response sends it and frees the connection.
                                       context.Response.Close();
                                   }
                               }) { IsBackground = true }.Start();
            }

            public string Address { get; private set; }

            public void Dispose()
            {
                // Closing stops listening and releases the thread blocked in GetContext.
                m_Listener.Close();
            }
        }

        /// <summary>
        /// Fails the test if no provider has the id, otherwise returns its current HTML.
        /// </summary>
        private static string Content(Platform platform, string providerId)
        {
            IHtmlContentProvider provider;
            Assert.True(platform.Resolve<IContentProviderManager>().TryGetProvider(providerId, out provider));
            return provider.GetContent();
        }

        [Fact]
        public void ApplicationInfoPerspectivesAndStaticHtmlAreShown()
        {
            using (Platform platform = TestPlatform.Start())
            {
                // The application info holds the product name under a Product heading.
                Assert.Contains("<h3>Product</h3><p>UI Tests</p>", Content(platform, "ixvivex.ui.internal.pageContentProviders.applicationInfo"));
                // Each perspective becomes a list item linking to the load perspective command
                // with its id as parameter.
                Assert.Equal("<ul><li><a href=\"command://ixvivex.ui.workbench.internal.commands.loadPerspectiveCommand?perspectiveId=ixvivex.ui.internal.tests.perspectives.analysis\">Analysis</a></li>"
                             + "<li><a href=\"command://ixvivex.ui.workbench.internal.commands.loadPerspectiveCommand?perspectiveId=ixvivex.ui.internal.tests.perspectives.modelling\">Modelling</a></li></ul>",
                             Content(platform, "ixvivex.ui.internal.pageContentProviders.perspectives"));
                Assert.Equal("<p>Welcome</p>", Content(platform, "ixvivex.ui.internal.tests.welcome"));

                IHtmlContentProvider unknown;
                // An unknown provider id is reported as not found.
                Assert.False(platform.Resolve<IContentProviderManager>().TryGetProvider("ixvivex.ui.internal.tests.unknown", out unknown));
            }
        }

        [Fact]
        public void RecentFilesAreShownNewestFirstAndKeptInTheCache()
        {
            // A random file name keeps the entry unique, so it must head the list only because it
            // is the newest.
            string name = Guid.NewGuid().ToString("N") + ".db";
            string link = "<li><a href=\"command://ixvivex.ui.internal.tests.open?filename=" + name + "\">" + name + "</a></li>";
            using (Platform platform = TestPlatform.Start())
            {
                IHtmlContentProvider provider;
                Assert.True(platform.Resolve<IContentProviderManager>().TryGetProvider("ixvivex.ui.internal.pageContentProviders.recentFiles", out provider));
                string changed = null;
                // ContentChanged carries the provider's new HTML, captured when an entry is added.
                provider.ContentChanged += (sender, e) => changed = e.ContentValue;

                // Adding the entry raises ContentChanged with the new list, which starts with this
                // entry's link.
                platform.GetService<IRecentFilesService>().Add(new RecentFileEntry(name, Path.Combine(Path.GetTempPath(), name), "command://ixvivex.ui.internal.tests.open",
                                                                                   new Dictionary<string, string> { { "filename", name } }));
                Assert.StartsWith("<ul>" + link, changed);
            }

            // A second platform builds its list from what the first stored, and the entry still
            // comes first.
            using (Platform platform = TestPlatform.Start())
            {
                Assert.StartsWith("<ul>" + link, Content(platform, "ixvivex.ui.internal.pageContentProviders.recentFiles"));
            }
        }

        [Fact]
        public void RssShowsTheNewsFeedOfTheProductsHomeAddress()
        {
            // The escaped ampersand in the first title must stay escaped in the generated HTML.
            const string Feed = @"<?xml version=""1.0""?>
<rss version=""2.0"">
  <channel>
    <title>News</title>
    <link>http://localhost/</link>
    <item>
      <title>Release &amp; fixes</title>
      <link>http://localhost/news/1</link>
      <description>Version 1.1</description>
    </item>
    <item>
      <title>Webinar</title>
      <link>http://localhost/news/2</link>
      <description>Next week</description>
    </item>
  </channel>
</rss>";
            using (var server = new FeedServer(Feed))
            {
                ProductProvider productProvider = TestPlatform.CreateProvider();
                // The RSS provider builds its feed address from the home URL, so it asks the local
                // server.
                productProvider.HomeUrl = server.Address;
                using (Platform platform = TestPlatform.Start(productProvider))
                {
                    // Each item becomes a list item with a link opening in target _new, the title
                    // in bold and the description in a paragraph, followed by a horizontal rule.
                    Assert.Equal("<ul><li><a href=\"http://localhost/news/1\" target=\"_new\"><b>Release &amp; fixes</b></a><p>Version 1.1</p></li><hr>"
                                 + "<li><a href=\"http://localhost/news/2\" target=\"_new\"><b>Webinar</b></a><p>Next week</p></li><hr></ul>",
                                 Content(platform, "ixvivex.ui.internal.pageContentProviders.rss"));
                    // The feed was fetched from the path /news/rss under the home address.
                    Assert.Contains("/news/rss", server.Requests);
                }
            }
        }
    }
}
