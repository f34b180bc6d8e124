// Stands in for the vendor's update service (updateservice/checkupdate.php, updateservice/latest_version)
// and news service (newsservice/checknews.php), which cannot be had. It answers on the loopback from
// its own version data, in the plain-text protocol the updater's client code reads.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace UpdateServer
{
    /// <summary>
    /// The version data is a folder holding versions.txt, one "name=latest version" a line (a
    /// product name with its full version, a product extension id with its whole-number version,
    /// "news" with the news package version; '#' starts a comment) and a folder news/ with one
    /// subfolder of pages per language (news/en/index.html), which is served zipped.
    /// </summary>
    public class Server : IDisposable
    {
        private const string NewsVersionName = "news";
        private const string NewsPage = "index.html";
        private const string NewsZipPath = "/newsservice/news.zip";
        private static readonly string[] CheckParameters = { "version", "license", "product", "trial", "crc" };

        private readonly string m_DataDirectory;
        private readonly HttpListener m_Listener = new HttpListener();
        private string m_BaseUri;

        public Server(string dataDirectory)
        {
            m_DataDirectory = dataDirectory;
        }

        /// <summary>
        /// The address to set as the updater's UpdateServerHost, e.g. "http://127.0.0.1:8090".
        /// </summary>
        public string BaseUri
        {
            get { return m_BaseUri; }
        }

        /// <summary>
        /// The address to set as the updater's NewsServiceUri.
        /// </summary>
        public string NewsServiceUri
        {
            get { return m_BaseUri + "/newsservice/checknews.php"; }
        }

        /// <summary>
        /// Listens on 127.0.0.1 at the given port, or at a free one when port is 0.
        /// </summary>
        public void Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            m_BaseUri = string.Format("http://127.0.0.1:{0}", port);
            m_Listener.Prefixes.Add(m_BaseUri + "/");
            m_Listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "UpdateServer" }.Start();
        }

        public void Dispose()
        {
            if (m_Listener.IsListening)
            {
                m_Listener.Stop();
            }
            m_Listener.Close();
        }

        private void Listen()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                NameValueCollection query = context.Request.QueryString;
                Console.WriteLine("{0} {1}", context.Request.HttpMethod, context.Request.Url.PathAndQuery);
                switch (path)
                {
                    case "/updateservice/checkupdate.php":
                        Write(context, CheckUpdate(query));
                        break;
                    case "/updateservice/latest_version":
                        Write(context, LatestVersion(query));
                        break;
                    case "/newsservice/checknews.php":
                        Write(context, CheckNews(query));
                        break;
                    case NewsZipPath:
                        Write(context, ZipNews());
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        context.Response.Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                context.Response.StatusCode = 500;
                context.Response.Close();
            }
        }

        /// <summary>
        /// The product's check, or with a product extension parameter the extension's: "UPDATE
        /// AVAILABLE" when the data holds a newer version, "OK" when not, "UNKNOWN VERSION" for a
        /// name the data lacks, "ERROR" when the sent or held version cannot be read. The
        /// "-yyyyMMdd" support date after a version is not weighed.
        /// </summary>
        private string CheckUpdate(NameValueCollection query)
        {
            string extensionId = query.AllKeys.FirstOrDefault(key => key != null && !CheckParameters.Contains(key));
            string name = extensionId ?? query["product"];
            string sent = StripSupportDate(query[extensionId ?? "version"]);
            string latest;
            if (string.IsNullOrEmpty(name) || !ReadVersions().TryGetValue(name, out latest))
            {
                return "UNKNOWN VERSION";
            }
            Version sentVersion;
            Version latestVersion;
            if (!TryParseVersion(sent, out sentVersion) || !TryParseVersion(latest, out latestVersion))
            {
                return "ERROR";
            }
            return sentVersion < latestVersion ? "UPDATE AVAILABLE" : "OK";
        }

        /// <summary>
        /// The product's latest version when it is newer than the one sent, else "OK".
        /// </summary>
        private string LatestVersion(NameValueCollection query)
        {
            string latest;
            Version sentVersion;
            Version latestVersion;
            if (query["product"] != null && ReadVersions().TryGetValue(query["product"], out latest) &&
                Version.TryParse(StripSupportDate(query["version"]), out sentVersion) &&
                Version.TryParse(latest, out latestVersion) && sentVersion < latestVersion)
            {
                return latestVersion.ToString();
            }
            return "OK";
        }

        private string CheckNews(NameValueCollection query)
        {
            Dictionary<string, string> versions = ReadVersions();
            if (query["product"] == null || !versions.ContainsKey(query["product"]))
            {
                return "INVALID PRODUCT";
            }
            string newsDirectory = Path.Combine(m_DataDirectory, "news");
            string[] languages = Directory.Exists(newsDirectory)
                ? Directory.GetDirectories(newsDirectory).Select(Path.GetFileName).OrderBy(l => l).ToArray()
                : new string[0];
            switch (query["command"])
            {
                case "get_current_version":
                    string newsVersion;
                    return versions.TryGetValue(NewsVersionName, out newsVersion) ? newsVersion : "ERROR";
                case "get_supported_languages":
                    return string.Join(":", languages);
                case "get_default_language":
                    return languages.Contains("en") ? "en" : languages.FirstOrDefault() ?? "ERROR";
                case "get_page_for_language":
                    return languages.Contains(query["language"]) ? query["language"] + "/" + NewsPage : "UNKNOWN LANGUAGE";
                case "get_zip_package_uri":
                    return m_BaseUri + NewsZipPath;
                default:
                    return "UNKNOWN COMMAND";
            }
        }

        private byte[] ZipNews()
        {
            using (var zip = new MemoryStream())
            {
                new FastZip().CreateZip(zip, Path.Combine(m_DataDirectory, "news"), true, null, null);
                return zip.ToArray();
            }
        }

        /// <summary>
        /// Read on every request, so edits to versions.txt take effect at once.
        /// </summary>
        private Dictionary<string, string> ReadVersions()
        {
            var versions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(Path.Combine(m_DataDirectory, "versions.txt")))
            {
                int separator = line.IndexOf('=');
                if (!line.TrimStart().StartsWith("#") && separator > 0)
                {
                    versions[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
            return versions;
        }

        private static string StripSupportDate(string version)
        {
            return version == null || version.IndexOf('-') < 0 ? version : version.Substring(0, version.IndexOf('-'));
        }

        /// <summary>
        /// Reads a full version ("11.2.0.0") or a product extension's whole number ("3").
        /// </summary>
        private static bool TryParseVersion(string text, out Version version)
        {
            int number;
            if (int.TryParse(text, out number) && number >= 0)
            {
                version = new Version(number, 0);
                return true;
            }
            return Version.TryParse(text, out version);
        }

        private static void Write(HttpListenerContext context, string body)
        {
            Write(context, Encoding.ASCII.GetBytes(body));
        }

        private static void Write(HttpListenerContext context, byte[] body)
        {
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
