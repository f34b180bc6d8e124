using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalia.UpdaterService;
using Xunit;
using Service = Vellalia.UpdaterService.UpdaterService;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vellalia.Updater.Tests
{
    public class UpdaterServiceTests : IDisposable
    {
        private readonly UpdateServer.Server m_Server;
        private readonly TestProduct m_Product = new TestProduct();
        private readonly TestExtensionRegistry m_Registry = new TestExtensionRegistry();
        /// <summary>
        /// Results arrive from the service on other threads; the blocking collections let Next wait
        /// for them.
        /// </summary>
        private readonly BlockingCollection<IUpdateStatusResult> m_Notified = new BlockingCollection<IUpdateStatusResult>();
        private readonly BlockingCollection<IUpdateStatusResult> m_Available = new BlockingCollection<IUpdateStatusResult>();
        private readonly Service m_Service;
        /// <summary>
        /// This counter is changed with Interlocked, since Checking may be raised on a thread other
        /// than the test's.
        /// </summary>
        private int m_Checks;

        public UpdaterServiceTests()
        {
            m_Server = new UpdateServer.Server(UpdateServerData.Create("Umberto=11.0.0.0", "Broken=eleven"));
            m_Server.Start(0);
            Properties.Settings.Default["UpdateServerHost"] = m_Server.BaseUri;
            // AutoCheckForAppUpdates is a static setting; it is set here and again in Dispose, so
            // a test that turns it off cannot affect the next one.
            UpdaterSettings.AutoCheckForAppUpdates = true;
            m_Registry.Extensions.Add(new TestExtension("vellalia.updaterService.updateNotification", new Handler(m_Notified)));
            m_Registry.Extensions.Add(new TestExtension("vellalia.updaterService.updateAvailable", new Handler(m_Available)));
            m_Service = new Service(m_Product, m_Registry, new TestPreferenceService());
            UpdateStatusHelper.Checking += CountCheck;
        }

        public void Dispose()
        {
            UpdateStatusHelper.Checking -= CountCheck;
            m_Service.Stop();
            m_Server.Dispose();
            UpdaterSettings.AutoCheckForAppUpdates = true;
        }

        [Theory]
        [InlineData("Umberto", "10.2.0.0", IusStatus.UpdateAvailable)]
        [InlineData("Umberto", "11.0.0.0", IusStatus.VersionOkay)]
        [InlineData("Broken", "11.0.0.0", IusStatus.ServerError)]
        public void CheckForUpdatesReportsTheServersAnswer(string product, string version, IusStatus expected)
        {
            Start(product, version);

            m_Service.CheckForUpdates();

            // A plain check reports through the updateNotification handlers, and the
            // updateAvailable collection stays empty.
            Assert.Equal(expected, Next(m_Notified).QueryStatus);
            Assert.Empty(m_Available);
        }

        [Fact]
        public void CheckForUpdatesWithDialogShowsTheUpdateAndItsSite()
        {
            Start("Umberto", "10.2.0.0");
            UpdatingDialog dialog = null;
            // The dialog runs on its own STA thread. Once CheckedForUpdates fires, the close
            // button is clicked through BeginInvoke on the dialog's thread, which lets the call
            // return and the thread end.
            var ui = new Thread(() =>
            {
                UpdateStatusHelper.CheckedForUpdates += (sender, e) =>
                {
                    dialog = Application.OpenForms.OfType<UpdatingDialog>().Single();
                    dialog.BeginInvoke((Action)(() => ((Button)dialog.Controls["btnClose"]).PerformClick()));
                };
                m_Service.CheckForUpdatesWithDialog();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Join waits at most 30 seconds, so a dialog that never closes fails the test instead
            // of hanging it.
            Assert.True(ui.Join(30000));

            var status = (LinkLabel)dialog.Controls["linklblStatus"];
            Assert.Equal(string.Format("You are using an older version of {0}.", Application.ProductName), status.Text);
            Assert.StartsWith(m_Server.BaseUri + "/update/update.php?version=10.2.0.0&", (string)status.Links[0].LinkData);
            Assert.Equal(IusStatus.UpdateAvailable, Next(m_Notified).QueryStatus);
        }

        [Fact]
        public void PlatformStartChecksForAnUpdateOnlyWhenAutoCheckIsSet()
        {
            Start("Umberto", "10.2.0.0");

            m_Service.PlatformInitialized();
            // The check at platform start reports through the updateAvailable handlers.
            Assert.Equal(IusStatus.UpdateAvailable, Next(m_Available).QueryStatus);

            UpdaterSettings.AutoCheckForAppUpdates = false;
            m_Service.PlatformInitialized();
            // With AutoCheckForAppUpdates off, the second start makes no check, so only the first
            // one was counted.
            Assert.Equal(1, m_Checks);
        }

        [Fact]
        public void UpdateServiceDisabledFeatureSwitchesTheChecksOff()
        {
            // The switch is set before Start, so the service has it from the beginning; none of
            // the four entry points may raise Checking.
            m_Product.Properties[UpdaterService.Constants.UpdateServiceDisabled] = true;
            Start("Umberto", "10.2.0.0");

            m_Service.PlatformInitialized();
            m_Service.CheckForUpdates();
            m_Service.CheckForUpdatesAvailable();
            m_Service.CheckForUpdatesWithDialog();

            Assert.Equal(0, m_Checks);
        }

        [Fact]
        public void MostImportantStatusIsReported()
        {
            var extension = new ProductExtension("Extension", 1);

            // The result's status is the more important one of the product's own status and its
            // extensions' statuses, so an available update or a server error outranks VersionOkay.
            Assert.Equal(IusStatus.UpdateAvailable, new UpdateStatusResult(IusStatus.VersionOkay, new System.Collections.Generic.Dictionary<ProductExtension, IusStatus> { { extension, IusStatus.UpdateAvailable } }).QueryStatus);
            Assert.Equal(IusStatus.ServerError, new UpdateStatusResult(IusStatus.VersionOkay, new System.Collections.Generic.Dictionary<ProductExtension, IusStatus> { { extension, IusStatus.ServerError } }).QueryStatus);
        }

        private void Start(string product, string version)
        {
            // Each call adds another licence provider to the registry; each test calls Start at
            // most once on its own fixture.
            m_Registry.Extensions.Add(new TestExtension("vellalia.updaterService.licenseProviders",
                new LicenseProvider(new VersionInfo(product, version, "Licensee", false, "1234", false))));
            m_Service.Start();
        }

        private void CountCheck(object sender, EventArgs e)
        {
            Interlocked.Increment(ref m_Checks);
        }

        private static IUpdateStatusResult Next(BlockingCollection<IUpdateStatusResult> results)
        {
            IUpdateStatusResult result;
            // TryTake waits up to 30 seconds, so a missing result fails the assertion instead of
            // blocking forever.
            Assert.True(results.TryTake(out result, 30000));
            return result;
        }

        /// <summary>
        /// Supplies the product, version and licensee to the service through the licenseProviders
        /// extension point.
        /// </summary>
        private class LicenseProvider : ILicenseProvider
        {
            public LicenseProvider(IVersionInfo versionInfo)
            {
                VersionInfo = versionInfo;
            }

            public IVersionInfo VersionInfo { get; private set; }
        }

        private class Handler : IUpdateHandler
        {
            private readonly BlockingCollection<IUpdateStatusResult> m_Results;

            public Handler(BlockingCollection<IUpdateStatusResult> results)
            {
                m_Results = results;
            }

            public void CheckedForUpdates(IUpdateStatusResult updateStatusResult)
            {
                m_Results.Add(updateStatusResult);
            }
        }
    }
}
