/*
 * Serves a version-3 news package from a local update server and checks that the news client
 * downloads it and unpacks it under the version and culture, both with and without the version
 * added to the product code. The settings point the client at the server and clear the remembered
 * news versions. A fresh client name for each run keeps runs apart. NewsUpdated is a static event,
 * so its handler is removed in the finally block, where it cannot reach later tests.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace Vellalia.Updater.Tests
{
    public class NewsServiceClientTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NewerNewsAreDownloadedAndUnpacked(bool addVersionToProductCode)
        {
            string data = UpdateServerData.Create("Umberto=11.0.0.0", "news=3");
            Directory.CreateDirectory(Path.Combine(data, "news", "en"));
            File.WriteAllText(Path.Combine(data, "news", "en", "index.html"), "<html>News</html>");
            using (var server = new UpdateServer.Server(data))
            {
                server.Start(0);
                Properties.Settings.Default["NewsServiceUri"] = server.NewsServiceUri;
                Properties.Settings.Default.NewsVersions = null;
                var client = new VellaliaNewsServiceClient("news-" + Guid.NewGuid(), "fallback.html", CultureInfo.GetCultureInfo("en"), addVersionToProductCode);
                var versionInfo = new VersionInfo("Umberto", "11.0.0.0", "Licensee", false, "1234", false) { Code = "U" };
                var updated = new ManualResetEventSlim();
                EventHandler onUpdated = (sender, e) => updated.Set();
                VellaliaNewsServiceClient.NewsUpdated += onUpdated;
                try
                {
                    client.CheckForUpdates(versionInfo);
                    // The update finishes asynchronously; the NewsUpdated event sets the signal,
                    // and the wait fails the test after 20 seconds.
                    Assert.True(updated.Wait(20000));
                }
                finally
                {
                    VellaliaNewsServiceClient.NewsUpdated -= onUpdated;
                }

                string indexFile = client.GetNewsIndexFile(versionInfo).LocalPath;
                // The unpacked index lies under the served news version, 3, and the culture, en.
                Assert.EndsWith(Path.Combine("3", "en", "index.html"), indexFile);
                Assert.Equal("<html>News</html>", File.ReadAllText(indexFile));
            }
        }
    }
}
