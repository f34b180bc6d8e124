/*
 * Builds the update-server URLs for this product and runs the update check on a background worker.
 * CheckForUpdates sets IsCheckingForUpdates, which raises Checking. The worker then sends one
 * product check request, one latest-version request and one request per product extension, and
 * collects the answers into an UpdateStatusResult. On completion the flag is cleared and
 * CheckedForUpdates carries the result; errors and cancellation are only logged. Every URL starts
 * from HostName, which reads the settings on each call, and most URLs carry the version with its
 * service date and a hashed license number.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Web;
using Vellalia.Common;
using log4net;
using ElneRen;

namespace Vellalia.Updater
{
    public static class UpdateStatusHelper
    {
        private static readonly ILog Log = LogManager.GetLogger("UpdateStatusHelper");

        /// <summary>
        /// Neither host ends with a slash, because every path below begins with one; a configured
        /// UpdateServerHost has to follow the same form.
        /// </summary>
        private const string StagingUpdateServerHost = @"http://staging.updates.example";
        private const string ProductionUpdateServerHost = @"http://updates.example";
        private const string UpdateServiceRemotePath = @"/updateservice";
        private const string CheckUpdateEndPoint = @"/checkupdate.php";
        private const string LatestVersionEndPoint = @"/latest_version";
        private const string UpdaterPathForCustomer = @"/update/update.php";
        private const string VersionLookupPath = @"/update/versionlookup";
        private const string ChangelogPath = @"/update/changelog";

        // Prevent double calls to CheckForUpdates()
        private static bool _isCheckingForUpdates;

        /// <summary>
        /// Starts checking for updates in the background.
        /// The result is reported through the <see cref="CheckedForUpdates"/> event.
        /// </summary>
        /// <param name="versionInfo">Information about the current software version</param>
        public static void CheckForUpdates(IVersionInfo versionInfo)
        {
            if (versionInfo == null) throw new ArgumentNullException("versionInfo");

            // A second call while a check runs starts no new worker, but anyone subscribed to
            // CheckedForUpdates still receives the result of the check already running.
            if (IsCheckingForUpdates)
                return;

            // The worker is constructed with the caller's current culture and UI culture.
            var worker = new LocalizableBackgroundWorker(Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentUICulture);
            worker.DoWork += WorkerDoWork;
            worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            // The flag is set before RunWorkerAsync, so it is already true and Checking has
            // already been raised when the worker starts; only the completion handler clears it
            // again.
            IsCheckingForUpdates = true;
            // WorkerDoWork casts this argument to the concrete VersionInfo, so any other
            // IVersionInfo implementation makes the work fail, and the check ends with only a
            // logged warning.
            worker.RunWorkerAsync(versionInfo);
        }

        private static string HostName
        {
            get
            {
                // Read on every call, so changing UseStagingServer redirects later requests
                // without a restart. A configured UpdateServerHost takes the place of both.
                if (!string.IsNullOrEmpty(Properties.Settings.Default.UpdateServerHost))
                    return Properties.Settings.Default.UpdateServerHost;
                return Properties.Settings.Default.UseStagingServer ? StagingUpdateServerHost : ProductionUpdateServerHost;
            }
        }

        private static void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The flag is cleared before the event is raised, so a CheckedForUpdates handler can
            // start a new check straight away.
            IsCheckingForUpdates = false;
            // Cancelled or failed work, including exceptions the request helpers do not catch,
            // raises no event at all, so subscribers keep whatever they last displayed.
            if (!e.Cancelled && e.Error == null)
            {
                RaiseCheckedForUpdatesEvent((IUpdateStatusResult) e.Result);
            }
            else
            {
                if (e.Error != null)
                    Log.Warn("Could not complete worker operation. Maybe operation was cancelled or there was an error.", e.Error);
                else
                    Log.Warn("Could not complete worker operation. Maybe operation was cancelled or there was an error.");
            }
        }

        private static string GetUpdaterUri(VersionInfo versionInfo, ProductExtension productExtension)
        {
            return GetUri(versionInfo, CheckUpdateEndPoint, productExtension);
        }

        private static string GetUri(VersionInfo versionInfo, string serviceEndpoint, ProductExtension productExtension)
        {
            return string.Format("{0}{1}{2}?version={3}&license={4}&product={5}&trial={6}&crc={7}{8}", HostName, UpdateServiceRemotePath, serviceEndpoint,
                                 FormatVersionWithServiceDate(versionInfo.VersionNumber, versionInfo.UpdateSupportExpireDate),
                                EncryptLicenseNumber(versionInfo.LicenseNumber), versionInfo.ProductName, (versionInfo.IsTrial || versionInfo.IsExtendedTrial) ? @"1" : @"0",
                                 GetCheckSum(), ProductExtensionQuerySegment(productExtension));
        }


        public static string GetUpdateSite(IVersionInfo versionInfo)
        {
            if (versionInfo == null) throw new ArgumentNullException("versionInfo");

            return GetUpdateUri(versionInfo, UpdaterPathForCustomer);
        }

        public static string GetLatestValidVersionUri(IVersionInfo versionInfo)
        {
            if (versionInfo == null) throw new ArgumentNullException("versionInfo");

            return GetUpdateUri(versionInfo, VersionLookupPath);
        }

        public static string GetChangelogUriForConnectedVersions(IVersionInfo versionInfo)
        {
            if (versionInfo == null) throw new ArgumentNullException("versionInfo");

            // Unlike the other builders, this one sends no license hash or checksum, only the
            // version and the product name.
            return string.Format("{0}{1}?version={2}&product={3}", HostName, ChangelogPath,
                                 FormatVersionWithServiceDate(versionInfo.VersionNumber, versionInfo.UpdateSupportExpireDate), versionInfo.ProductName);
        }

        public static string GetChangelogUriForAllVersionsOfProduct(IVersionInfo versionInfo)
        {
            if (versionInfo == null) throw new ArgumentNullException("versionInfo");

            // The connected-versions URL always has a query string already, so the flag is
            // appended with an ampersand.
            return GetChangelogUriForConnectedVersions(versionInfo) + "&all=1";
        }

        private static string GetUpdateUri(IVersionInfo versionInfo, string path)
        {
            if (versionInfo == null) throw new ArgumentNullException("versionInfo");

            // Each product extension adds one "&Id=version" segment, in the order
            // ProductExtensions returns them; with no extensions the URL ends after the product
            // name.
            return string.Format("{0}{1}?version={2}&license={3}&product={4}{5}",
                HostName, path,
                FormatVersionWithServiceDate(versionInfo.VersionNumber, versionInfo.UpdateSupportExpireDate),
                EncryptLicenseNumber(versionInfo.LicenseNumber), versionInfo.ProductName,
                versionInfo.ProductExtensions.Aggregate(string.Empty, (current, productExtension) => current + ProductExtensionQuerySegment(productExtension)));
        }

        private static string FormatVersionWithServiceDate(Version version, DateTime? serviceUntil)
        {
            return FormatVersionWithServiceData(version.ToString(), serviceUntil);
        }

        private static string FormatVersionWithServiceDate(int simpleVersion, DateTime? serviceUntil)
        {
            // Invariant culture keeps this string independent of the current thread's culture.
            return FormatVersionWithServiceData(simpleVersion.ToString(CultureInfo.InvariantCulture), serviceUntil);
        }

        private static string FormatVersionWithServiceData(string versionString, DateTime? serviceUntil)
        {
            return !serviceUntil.HasValue
                       ? versionString
                       : string.Format(@"{0}-{1:D4}{2:D2}{3:D2}", versionString, serviceUntil.Value.Year,
                                       serviceUntil.Value.Month, serviceUntil.Value.Day);
        }

        private static string ProductExtensionQuerySegment(ProductExtension productExtension)
        {
            // A null extension gives an empty segment; this is how the main product check leaves
            // the extension out.
            return productExtension != null ? string.Format(@"&{0}={1}", productExtension.Id, FormatVersionWithServiceDate(productExtension.Version, productExtension.ExpireDate)) : string.Empty;
        }

        private static string EncryptLicenseNumber(string licenseNumber)
        {
            var crypt = new EncryptSupport();
            // Only the EncryptSupport hash of the license number goes into URLs. It is URL-encoded
            // so any reserved characters in it survive inside the query string.
            return HttpUtility.UrlEncode(crypt.CalcHash(licenseNumber));
        }

        public static string GetProductExtensionDownloadSite(IVersionInfo versionInfo, string productExtensionName)
        {
            if (versionInfo == null) throw new ArgumentNullException("versionInfo");

            // The extension's version is looked up among MissingProductExtensions only; the
            // installed extensions are not consulted.
            return string.Format("{0}{1}?version={2}&license={3}&product={4}&{5}={6}",
                HostName, UpdaterPathForCustomer,
                FormatVersionWithServiceDate(versionInfo.VersionNumber, versionInfo.UpdateSupportExpireDate),
                EncryptLicenseNumber(versionInfo.LicenseNumber), versionInfo.ProductName, productExtensionName,
                BuildMissingProductExtensionVersionSegment(versionInfo, productExtensionName));
        }

        private static string BuildMissingProductExtensionVersionSegment(IVersionInfo versionInfo, string productExtensionName)
        {
            // "0" is sent when no missing extension has this Id; if several match, the first one
            // is used.
            var result = @"0";
            var matchingExtension = versionInfo.MissingProductExtensions.FirstOrDefault(pe => pe.Id == productExtensionName);
            if (matchingExtension != null)
            {
                result = FormatVersionWithServiceDate(matchingExtension.Version, matchingExtension.ExpireDate);
            }
            return result;
        }

        private static void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // The requests run one after another on the worker thread: the product check, then the
            // latest version, then one check per extension.
            var versionInfo = (VersionInfo) e.Argument;
            var result = new UpdateStatusResult
                             {
                                 ExeVersion = versionInfo.VersionNumber,
                                 ProductUpdateStatus = GetUpdateStatusForUri(GetUpdaterUri(versionInfo, null)),
                                 LatestProductVersion = GetLatestProductVersion(versionInfo)
                             };

            // Extensions are the keys of the result dictionary, so two equal entries would make
            // Add throw and fail the whole check.
            foreach (var productExtension in versionInfo.ProductExtensions)
            {
                result.ProductExtensionUpdateStatus.Add(productExtension,
                                                        GetUpdateStatusForUri(GetUpdaterUri(versionInfo,
                                                                                            productExtension)));
            }

            e.Result = result;
        }

        private static Version GetLatestProductVersion(VersionInfo versionInfo)
        {
            // The running version is the starting value, so an unreachable server or an unparsable
            // reply reports the current version as the latest.
            Version result = versionInfo.VersionNumber;
            var client = WebClientFactory.CreateWebClient();
            try
            {
                byte[] responseByteArray = client.DownloadData(GetUri(versionInfo, LatestVersionEndPoint, null));
                var response = Encoding.ASCII.GetString(responseByteArray);
                Log.InfoFormat("Updateserver-Response: {0}", response);
                Version parsedVersion;
                // An "OK" reply, like any other text that Version.TryParse rejects, keeps the
                // current version.
                if (response != "OK" && Version.TryParse(response, out parsedVersion))
                {
                    result = parsedVersion;
                }
            }
            catch (WebException ex)
            {
                Log.Error(ex.Message, ex);
            }
            catch (ArgumentNullException ex)
            {
                Log.Error(ex.Message, ex);
            }
            catch (NotSupportedException ex)
            {
                Log.Error(ex.Message, ex);
            }

            return result;
        }

        private static IusStatus GetUpdateStatusForUri(string uri)
        {
            string response;
            // A failed download becomes ClientError; any text that was downloaded goes through
            // ServerResponseToIusStatus.
            return TryGetResponseForUri(uri, out response) ? ServerResponseToIusStatus(response) : IusStatus.ClientError;
        }

        public static bool TryGetResponseForUri(string uri, out string response)
        {
            var client = WebClientFactory.CreateWebClient();
            response = null;
            try
            {
                byte[] responseByteArray = client.DownloadData(uri);
                // The reply is decoded as ASCII and not trimmed, so a trailing newline from the
                // server makes it fall through to UnknownServerResponse.
                response = Encoding.ASCII.GetString(responseByteArray);

                Log.InfoFormat("Updateserver-Response: {0}", response);
                return true;
            }
            catch (WebException ex)
            {
                Log.Error(ex.Message, ex);
            }
            catch (ArgumentNullException ex)
            {
                Log.Error(ex.Message, ex);
            }
            catch (NotSupportedException ex)
            {
                Log.Error(ex.Message, ex);
            }

            // Only the three caught exception types produce false with a null response; any other
            // exception propagates to the caller.
            return false;
        }

        private static IusStatus ServerResponseToIusStatus(string response)
        {
            // Matching is exact and case-sensitive. The unknown-version and unknown-changelog
            // replies both map to UnknownVersion, and every other text maps to
            // UnknownServerResponse.
            switch (response)
            {
                case @"UPDATE AVAILABLE":
                    return IusStatus.UpdateAvailable;
                case @"OK":
                    return IusStatus.VersionOkay;
                case @"UNKNOWN VERSION":
                    return IusStatus.UnknownVersion;
                case @"UNKNOWN CHANGELOG":
                    return IusStatus.UnknownVersion;
                case @"ERROR":
                    return IusStatus.ServerError;
                default:
                    return IusStatus.UnknownServerResponse;
            }
        }

        /// <summary>
        /// Creates chechsum string to send as crc to update server.
        /// </summary>
        /// <returns>3-part-String: Installationid-Usernamehash-Computerhash</returns>
        private static string GetCheckSum()
        {
            // "00" stays when the hash cannot be obtained, so the crc always has three parts.
            var workstationhash = @"00";
            try
            {
                int workstationihash = Environment.MachineName.GetHashCode();
                // The hash is written as eight hex digits even when it is negative; for example,
                // -1 gives "ffffffff".
                workstationhash = string.Format("{0:x8}", workstationihash);
            }
            catch (InvalidOperationException ex)
            {
                Log.Error("Couldn't get crc third part.", ex);
            }

            var userhash = @"00";
            try
            {
                int userhashcode = Environment.UserName.GetHashCode();
                userhash = string.Format("{0:x8}", userhashcode);
            }
            catch (InvalidOperationException ex)
            {
                Log.Error("Couldn't get crc second part.", ex);
            }

            // The installation id is created once, as eight hex digits of a non-negative random
            // int, and saved to the settings so every later check sends the same id.
            if (string.IsNullOrEmpty(Properties.Settings.Default.InstId))
            {
                Properties.Settings.Default.InstId = string.Format("{0:x8}", new Random().Next());
                Properties.Settings.Default.Save();
            }

            // The parts are joined in this order: installation id, user hash, machine hash.
            return string.Format("{0}-{1}-{2}", Properties.Settings.Default.InstId, userhash, workstationhash);
        }

        /// <summary>
        /// Indicated if the updater is actually checking for updates.
        /// </summary>
        /// <returns><see langword="true"/> if checking is running; otherwise <see langword="false"/>.</returns>
        /// <remarks>
        /// Multiple checkings will be ignored.
        /// </remarks>
        public static bool IsCheckingForUpdates { get { return _isCheckingForUpdates; } private set { if (_isCheckingForUpdates != value) { _isCheckingForUpdates = value; if (_isCheckingForUpdates) RaiseCheckingEvent(); } } }

        public static event EventHandler Checking;

        private static void RaiseCheckingEvent()
        {
            // Copying the delegate first means a handler that unsubscribes between the null check
            // and the call cannot cause a null invocation.
            EventHandler handlers = Checking;
            if (handlers != null)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug(@"Raising Checking event...");
                    Log.Debug("Event targets:" + handlers.Target);
                }

                // The class is static, so the sender is null.
                handlers(null, new EventArgs());

                Log.Debug(@"Finished raising event.");
            }
        }

        public static event EventHandler<CheckedForUpdatesEventArgs> CheckedForUpdates;

        private static void RaiseCheckedForUpdatesEvent(IUpdateStatusResult status)
        {
            EventHandler<CheckedForUpdatesEventArgs> handlers = CheckedForUpdates;
            if (handlers != null)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug(@"Raising CheckedForUpdates event...");
                    Log.Debug("Event targets:" + handlers.Target);
                }

                // Subscribers receive the worker's result here, on the completion handler's call.
                handlers(null, new CheckedForUpdatesEventArgs(status));

                Log.Debug(@"Finished raising event.");
            }
        }

        /// <summary>
        /// Gets display text that matches the given status.
        /// </summary>
        /// <param name="status">The status to get display text for.</param>
        /// <returns>Display text for the given status.</returns>
        public static string GetDisplayTextByStatus(IusStatus status)
        {
            // With automatic checks turned off, the disabled text is returned for every status,
            // including Checking.
            if (!Properties.Settings.Default.AutoCheckForAppUpdate)
                return Properties.Resources.AutoCheckForAppUpdatesDisabled;

            string result;
            switch (status)
            {
                case IusStatus.Checking:
                    result = Properties.Resources.CheckingForUpdates;
                    break;
                case IusStatus.UpdateAvailable:
                    result = string.Format(Properties.Resources.UpdateAvailable, Application.ProductName);
                    break;
                case IusStatus.VersionOkay:
                    result = string.Format(Properties.Resources.VersionUpToDate,
                                                  Application.ProductName);
                    break;
                case IusStatus.UnknownVersion:
                    result = Properties.Resources.NoVersionInfoOnServer;
                    break;
                // Client errors, server errors and unrecognised replies all show the same
                // connection-failure text.
                case IusStatus.ClientError:
                    result = Properties.Resources.CouldNotConnectForUpdating;
                    break;
                case IusStatus.ServerError:
                    result = Properties.Resources.CouldNotConnectForUpdating;
                    break;
                case IusStatus.UnknownServerResponse:
                    result = Properties.Resources.CouldNotConnectForUpdating;
                    break;
                default:
                    // This is reached only for a status not listed above; it shows the same
                    // failure text and also logs a warning.
                    result = Properties.Resources.CouldNotConnectForUpdating;
                    Log.WarnFormat(@"Status ""{0}"" not supported.", status);
                    break;
            }
            return result;
        }

        public static string GetProductDownloadSite(VersionInfo versionInfo, string productLine)
        {
            if (versionInfo == null) throw new ArgumentNullException("versionInfo");
            // An empty product line is rejected the same way as null.
            if (string.IsNullOrEmpty(productLine)) throw new ArgumentNullException("productLine");

            // This URL carries no license hash or checksum, only the product line and the product
            // name.
            return string.Format("{0}{1}?line={2}&product={3}", HostName, @"/latestdownload", productLine, versionInfo.ProductName);
        }
    }
}
