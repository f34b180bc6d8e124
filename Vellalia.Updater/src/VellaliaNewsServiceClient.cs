/*
 * Keeps a locally cached, per-language copy of product news pages in step with a remote news
 * service, and tells the UI which page to show. CheckForUpdates runs DoWork on a BackgroundWorker,
 * which takes several steps in order. It compares the server's news version number with the one
 * stored in application settings, then asks for the zip package address, downloads the zip to a
 * temp file, picks a page language and unpacks into a folder named after the version. It then
 * records the new NewsVersion in settings. On success, the static NewsUpdated event fires, and
 * GetNewsIndexFile resolves the stored page or falls back to a file beside the executable.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using log4net;

namespace Vellalia.Updater
{
	/// <summary>
	/// Each instance is bound to one news folder, fallback page and culture, but the in-progress
	/// flag and the NewsUpdated event are static and shared by every instance.
	/// </summary>
	public class VellaliaNewsServiceClient 
	{
		/// <summary>
		/// Subfolder under the local user application data path that holds one folder per
		/// downloaded news version.
		/// </summary>
		private readonly string m_DirName;
		/// <summary>
		/// Path relative to the executable's folder, used when no downloaded page exists.
		/// </summary>
		private readonly string m_FallbackPath;
		private readonly CultureInfo m_Language;
		/// <summary>
		/// When true, the product code sent to the server and stored with news gets major and minor
		/// version digits appended.
		/// </summary>
		private readonly bool m_AddVersionToProductCode;

		/// <summary>
		/// Used only when the NewsServiceUri setting is null or empty.
		/// </summary>
		private const string IusRemotePath = "https://update.newsvendor.example/newsservice/checknews.php";

		/// <summary>
		/// Values passed as the command query parameter by TryGetServerResponse.
		/// </summary>
		private const string CommandGetCurrentVersion = "get_current_version";
		private const string CommandGetSupportedLanguages = "get_supported_languages";
		private const string CommandGetDefaultLanguage = "get_default_language";
		private const string CommandGetPageForLanguage = "get_page_for_language";
		private const string CommandGetZipPackageUri = "get_zip_package_uri";

		private static readonly ILog Log = LogManager.GetLogger("VellaliaNewsServiceClient");
		private List<NewsVersion> m_NewsVersions;
		/// <summary>
		/// Holds the VersionInfo objects, by reference, whose Code this instance has already
		/// suffixed, so repeated calls with the same object do not append the digits again.
		/// </summary>
		private readonly List<VersionInfo> m_AdjustedVersionInfos = new List<VersionInfo>();

		/// <summary>
		/// Set before the worker starts and cleared in RunWorkerCompleted; while true, further
		/// CheckForUpdates calls do nothing.
		/// </summary>
		private static bool m_IsCheckingForUpdates;
		public static event EventHandler NewsUpdated;

		/// <summary>
		/// Uses the "news" folder, the bundled fallback page, the current UI culture and no version
		/// suffix.
		/// </summary>
		public VellaliaNewsServiceClient() : this("news", "docs\\news\\news.html")
		{
		}

		public VellaliaNewsServiceClient(string dirName, string fallbackPath)
			: this(dirName, fallbackPath, Thread.CurrentThread.CurrentUICulture, false)
		{ }

		public VellaliaNewsServiceClient(string dirName, string fallbackPath, CultureInfo language, bool addVersionToProductCode)
		{
			m_Language = language;
			m_AddVersionToProductCode = addVersionToProductCode;
			m_DirName = dirName;
			m_FallbackPath = fallbackPath;
		}

		public void CheckForUpdates(VersionInfo versionInfo)
		{
			// Runs even when a check is already in progress, so the caller's Code may be changed
			// without a download starting.
			VersionInfo fixedVersionInfo = UpdateVersionInfo(versionInfo);
			if (!IsCheckingForUpdates)
			{
				BackgroundWorker backgroundWorker = new BackgroundWorker();
				backgroundWorker.DoWork += new DoWorkEventHandler(DoWork);
				backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
				m_IsCheckingForUpdates = true;
				// The suffixed VersionInfo becomes e.Argument in DoWork.
				backgroundWorker.RunWorkerAsync(fixedVersionInfo);
			}
		}

		private VersionInfo UpdateVersionInfo(VersionInfo versionInfo)
		{
			if (m_AddVersionToProductCode && !m_AdjustedVersionInfos.Exists(v => ReferenceEquals(v, versionInfo)))
			{
				// Changes the caller's object in place: Code "ABC" with version 3.2 becomes
				// "ABC32".
				versionInfo.Code = string.Format("{0}{1}{2}", versionInfo.Code, versionInfo.VersionNumber.Major, versionInfo.VersionNumber.Minor);
				m_AdjustedVersionInfos.Add(versionInfo);
			}
			return versionInfo;
		}

		private static void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            // Cleared whatever the outcome, including an exception thrown inside DoWork.
            m_IsCheckingForUpdates = false;
			if (!e.Cancelled && e.Error == null && (e.Result is UpdateResult) && (((UpdateResult)e.Result) == UpdateResult.Successful))
			{
				RaiseNewsUpdatedEvent();
			}
		}

		private void DoWork(object sender, DoWorkEventArgs e)
		{
			// Stays Failed when no new version is needed, when the download fails, or when the
			// language, page name or unpacking step fails.
			e.Result = UpdateResult.Failed;

			VersionInfo versionInfo = (VersionInfo)e.Argument;
            int remoteNewsVersionNumber;
			//Check if new version necessary
			if (CheckIfNewVersionIsNeeded(versionInfo, out remoteNewsVersionNumber))
			{
				Uri uri;
				if (TryGetUriForNewsZip(versionInfo, out uri))
				{
					string zipLokalFileName;
				    if (!DownloadNewsZipFile(uri, out zipLokalFileName))
				    {
				        Log.Warn("Downloading news zip file failed.");
				        // The temp file may exist even though the download failed, so it is
				        // removed here.
				        RemoveDownloadedZipFile(zipLokalFileName);
				        return;
				    }

		            string pageName;
				    // The page name is requested before unpacking; if it fails, nothing is
				    // unpacked and the settings stay unchanged.
				    if (TryGetPageName(versionInfo, out pageName) && 
                        UnpackZipFile(zipLokalFileName, remoteNewsVersionNumber))
					{
						NewsVersion newsVersion = new NewsVersion(remoteNewsVersionNumber, pageName, m_Language, versionInfo.Code);
                        // Only one entry per code and two-letter language is kept, so the older
                        // record is replaced rather than added beside.
                        var localOldVersion = GetNewsVersion(versionInfo, m_Language);
                        if (localOldVersion != null)
                        {
                            NewsVersions.Remove(localOldVersion);
                        }
                        NewsVersions.Add(newsVersion);
						// Writing the whole list back keeps settings and the cached list
						// identical; a failed Save is only logged and the update still counts as
						// successful.
						Vellalia.Updater.Properties.Settings.Default.NewsVersions = NewsVersions.ToArray();
						try
						{
							Vellalia.Updater.Properties.Settings.Default.Save();
						}
						catch (Exception ex)
						{
							Log.Error("Could not save settings.", ex);
						}
                        e.Result = UpdateResult.Successful;
					}
                    // Reached after both success and failure of the page or unpack step.
                    RemoveDownloadedZipFile(zipLokalFileName);
				}
				else
				{
					// Reached when the server gives no usable zip address, or an http address
					// while the service itself is reached over https.
					e.Result = UpdateResult.NoUpdate;
				}
			}
		}

        /// <summary>
        /// Matches on Code and on the two-letter ISO language name only, so "en-US" and "en-GB"
        /// share one entry.
        /// </summary>
        private NewsVersion GetNewsVersion(VersionInfo versionInfo, CultureInfo language)
        {
            foreach (var version in NewsVersions)
                if (version.Code == versionInfo.Code && version.Language.TwoLetterISOLanguageName == language.TwoLetterISOLanguageName)
                    return version;
            return null;
        }

        ///<returns>True when some PageName was retrieved and stored in pageName.</returns>
		private bool TryGetPageName(VersionInfo versionInfo, out string pageName)
		{
		    string languageToUse;
            // The language query uses whatever TryGetLanguage chose, which may be the server's
            // default rather than this instance's culture.
            if (TryGetLanguage(versionInfo, out languageToUse)) {
                if (TryGetServerResponse(CommandGetPageForLanguage + "&language=" + languageToUse,
                            versionInfo, out pageName))
                    return true;
            }

            pageName = string.Empty;
            return false;
		}

        //Checks our language against supported languages from server
        //If Language is supported returns true and language has the value of our language.
        //If language is not supported from server, then his preferred Default language is chosen and returned via language
        private bool TryGetLanguage(VersionInfo versionInfo, out string language)
		{            
            string supportedLanguagesString;
            if (TryGetServerResponse(CommandGetSupportedLanguages, versionInfo, out supportedLanguagesString)) {
            
                var supportedLanguages = new StringCollection();
                // The server lists languages separated by colons; "de:en:fr" yields three entries
                // and empty pieces are dropped.
                supportedLanguages.AddRange( supportedLanguagesString.Split(new []{":"}, StringSplitOptions.RemoveEmptyEntries) );
            
                language = m_Language.TwoLetterISOLanguageName;
                if (supportedLanguages.Contains(language))
                    return true;
                // With culture "it" and list "de:en:fr", the server's default, say "en", is used
                // if it is in that list; otherwise the method fails.
                if (TryGetServerResponse(CommandGetDefaultLanguage, versionInfo, out language)) {
                    if (!supportedLanguages.Contains(language)) {
                        Log.Warn("Internal error: Returned default language is not a supported language.");
                        return false;
                    }
                    return true;
                }
            }
            language = string.Empty;
            return false;
		}

        private bool CheckIfNewVersionIsNeeded(VersionInfo versionInfo, out int remoteNewsVersionNumber)
        {
            Log.InfoFormat(
                "Checking for news version: AppName={0} Language={1} Code=\"{2}\" Version=\"{3}_{4}_{5}\"",
                versionInfo.ProductName, m_Language, versionInfo.Code,
                versionInfo.VersionNumber.Major, versionInfo.VersionNumber.Minor, versionInfo.VersionNumber.Revision);
            // If the remote version cannot be read, no update is attempted.
            if (TryGetRemoteNewsVersion(versionInfo, out remoteNewsVersionNumber))
            {
                var localCurrentVersion = GetNewsVersion(versionInfo, m_Language);
                if (localCurrentVersion == null)
                {
                    Log.InfoFormat("Could not find any news for code=\"{0}\" and language=\"{1}\". Need to update the news.", versionInfo.Code, m_Language.TwoLetterISOLanguageName);
                    return true;
                }
                Log.InfoFormat("Local version: \"{0}\"; remote version: \"{1}\"", localCurrentVersion.Version, remoteNewsVersionNumber);
                // Only a strictly higher remote number triggers an update; an equal or lower one
                // is ignored.
                if (localCurrentVersion.Version < remoteNewsVersionNumber)
                {
                    Log.InfoFormat("Need to update the news.");
                    return true;
                }
            }
            Log.InfoFormat("News update not necessary.");
            return false;
        }

        /// <summary>
        /// An empty name, as left when no temp file could be created, fails File.Exists, so nothing
        /// is deleted.
        /// </summary>
        private static void RemoveDownloadedZipFile(string zipLokalFileName)
        {
            //Remove file
            if (File.Exists(zipLokalFileName))
            {
                var warningMessage = string.Format("Could not remove downloaded zip file \"{0}\".", zipLokalFileName);
                try
                {
                    File.Delete(zipLokalFileName);
                }
                catch (IOException ioException)
                {
                    Log.Warn(warningMessage, ioException);
                }
                catch (UnauthorizedAccessException unauthorizedAccessException)
                {
                    Log.Warn(warningMessage, unauthorizedAccessException);
                }
            }
        }

        private string GetNewsFileDir(int remoteNewsVersionNumber)
        {
            // For example, version 7 maps to LocalUserAppDataPath\news\7, so each version unpacks
            // into its own folder.
            return Path.Combine(Path.Combine(Application.LocalUserAppDataPath, m_DirName), remoteNewsVersionNumber.ToString());
        }

		private bool UnpackZipFile(string zipLokalFileName, int remoteNewsVersionNumber)
		{
		    var fastZip = new FastZip();
			try
			{
				string tempNewsBasePath = GetNewsFileDir(remoteNewsVersionNumber);
			    // An empty file filter extracts every entry; any exception is logged and reported
			    // as false.
			    fastZip.ExtractZip(zipLokalFileName, tempNewsBasePath, string.Empty);
				return true;
			}
			catch (Exception ex)
			{
				Log.Warn("Could not unpack news zip.", ex);
			}
		    return false;
		}

		private static bool DownloadNewsZipFile(Uri uri, out string zipLokalFileName)
		{
			zipLokalFileName = string.Empty;

			var webClient = new WebClient();
			try
			{
			    // GetTempFileName creates an empty file, which DownloadFile then overwrites.
			    zipLokalFileName = Path.GetTempFileName();
			} catch (IOException e) {
                Log.Warn("Unable to create a temporary file.", e);
			    return false;
			}
            try
            {
                webClient.DownloadFile(uri, zipLokalFileName);
                return true;
            }
            catch (WebException ex)
            {
                Log.Warn("Could not download zip file.", ex);
            } catch (NotSupportedException ex) {
                Log.Warn("Could not download zip file.", ex);
            }
		    // The name stays set after a failed download so the caller can delete the temp file.
		    return false;
		}

		private static bool TryGetUriForNewsZip(VersionInfo versionInfo, out Uri uri)
		{
			string response;
			if (TryGetServerResponse(CommandGetZipPackageUri, versionInfo, out response))
			{
				uri = new Uri(response);
				// An archive named by a news service reached over https is fetched over https only.
				return uri.Scheme == Uri.UriSchemeHttps || new Uri(NewsServiceUri).Scheme != Uri.UriSchemeHttps;
			}
            uri = null;
            return false;
		}

		/// <summary>
		/// On failure the out value is -1, which DoWork does not use since it stops there.
		/// </summary>
		private static bool TryGetRemoteNewsVersion(VersionInfo versionInfo, out int remoteNewsVersion)
		{
			string remoteNewsVersionString;
			if (TryGetServerResponse(CommandGetCurrentVersion, versionInfo, out remoteNewsVersionString))
			{
				if (int.TryParse(remoteNewsVersionString, out remoteNewsVersion))
					return true;
				Log.WarnFormat("Could not get remote news version number. Response \"{0}\" is invalid.", remoteNewsVersionString);
			}
			remoteNewsVersion = -1;
			return false;
		}

		// A configured NewsServiceUri takes the place of the built-in address.
		private static string NewsServiceUri
		{
			get
			{
				return string.IsNullOrEmpty(Vellalia.Updater.Properties.Settings.Default.NewsServiceUri)
				       ? IusRemotePath
				       : Vellalia.Updater.Properties.Settings.Default.NewsServiceUri;
			}
		}

		private static bool TryGetServerResponse(string command, VersionInfo versionInfo, out string response)
		{
			// Produces a query such as
			// service?product=P&command=get_current_version&code=C&version=1.2.3; code and version
			// are added only when present.
			string fullUriString = string.Concat(NewsServiceUri, "?product=", versionInfo.ProductName, "&command=", command);
			if (!string.IsNullOrEmpty(versionInfo.Code))
			{
			    fullUriString = fullUriString + "&code=" + versionInfo.Code;
			}
			if (versionInfo.VersionNumber != null)
			{
				fullUriString = string.Concat(fullUriString, "&version=", versionInfo.VersionNumber);
			}

			response = string.Empty;
			try
			{
			    var rawResponse = WebClientFactory.CreateWebClient().DownloadData(fullUriString);
				// The body is read as ASCII and compared whole, so it must match a status word
				// exactly to count as an error.
				response = Encoding.ASCII.GetString(rawResponse);
				Log.InfoFormat("Updateserver-Response: {0}", response);
				switch (response)
				{
					case "ERROR":
					case "INVALID PRODUCT":
					case "UNKNOWN COMMAND":
					case "UNKNOWN LANGUAGE":
					case "UNKNOWN VERSION":
					case "UNKNOWN CHANGELOG":
						return false;
					default:
						// Any other non-empty body is taken as the answer; an empty body counts as
						// failure.
						return (!string.IsNullOrEmpty(response));
				}
			}
			catch (Exception ex)
			{
				// Network and other exceptions are logged and turned into a false result with an
				// empty response.
				Log.Error(ex.Message, ex);
			}
			return false;
		}

		private static void RaiseNewsUpdatedEvent()
		{
			// Copying the delegate first keeps a concurrent unsubscribe from leaving a null
			// handler between the check and the call.
			EventHandler localHandler = NewsUpdated;
			if (localHandler != null)
			{
				if (Log.IsDebugEnabled)
				{
					Log.Debug("Raising NewsUpdated event...");
					Log.Debug("Event targets:" + localHandler.Target);
				}
                // The event is static, so it carries no sender.
                localHandler(null, new EventArgs());
				Log.Debug("Finished raising event.");
			}
		}

        public static bool IsCheckingForUpdates
		{
			get { return m_IsCheckingForUpdates; }
		}

		public Uri GetNewsIndexFile(VersionInfo versionInfo)
		{
			// Applies the same code suffix as CheckForUpdates so that lookups match what DoWork
			// stored.
			VersionInfo fixedVersionInfo = UpdateVersionInfo(versionInfo);

			NewsVersion newsVersion = GetNewsVersion(fixedVersionInfo, m_Language);
		    string availableIndexFile = null;
		    if (newsVersion != null)
		    {
                // Joins the stored version's folder with the page name the server gave, for
                // example ...\news\7\index.html.
                availableIndexFile = Path.Combine(GetNewsFileDir(newsVersion.Version), GetNewsPageUrl(fixedVersionInfo));
		    }
			if (!string.IsNullOrEmpty(availableIndexFile) && File.Exists(availableIndexFile))
			{
				return new Uri(availableIndexFile);
			}
            // Used when no news is recorded for this code and language or the recorded page file
            // is gone.
            return new Uri(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), m_FallbackPath));
		}

		/// <summary>
		/// Uses the same code and language match as GetNewsVersion and returns an empty string when
		/// nothing matches.
		/// </summary>
		private string GetNewsPageUrl(VersionInfo versionInfo)
		{
			foreach (NewsVersion version in NewsVersions)
			{
				if (version.Code == versionInfo.Code && version.Language.TwoLetterISOLanguageName == m_Language.TwoLetterISOLanguageName)
				{
					return version.NewsUrl;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Loaded from settings on first access and then kept per instance; DoWork edits this list
		/// and writes it back.
		/// </summary>
		protected List<NewsVersion> NewsVersions
		{
			get
			{
				if (m_NewsVersions == null)
				{
					m_NewsVersions =
						(Vellalia.Updater.Properties.Settings.Default.NewsVersions != null
						   ? new List<NewsVersion>(Vellalia.Updater.Properties.Settings.Default.NewsVersions)
						   : new List<NewsVersion>());
				}
				return m_NewsVersions;
			}
		}

		/// <summary>
		/// DoWork sets this as the worker result; only Successful leads RunWorkerCompleted to raise
		/// NewsUpdated.
		/// </summary>
		private enum UpdateResult
		{
			Successful,
			Failed,
			NoUpdate
		}
	}
}
