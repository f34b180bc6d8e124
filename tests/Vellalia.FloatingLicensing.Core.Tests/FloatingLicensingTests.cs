/*
 * Checks the floating licence server and its parts without a valid licence. It covers a seat asked
 * for over .NET Remoting, the lease of a marshalled seat, the periodic licence validator, and the
 * refusal of unsigned or expired licence files. Test licence files are written to the temp folder
 * with content no key signed. TestProvider reuses the real provider's parameters, so the same
 * checks run on those files.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using Vellalia.FloatingLicensing.Core.ExternalReferences;
using Vellalia.FloatingLicensing.Core.FloatingLicenseProvider;
using Vellalia.FloatingLicensing.Core.LicenseServers;
using Vellalia.FloatingLicensing.Host;
using Xunit;

namespace Vellalia.FloatingLicensing.Core.Tests
{
    public class FloatingLicensingTests
    {
        [Fact]
        public void SeatAskedOverRemotingIsRefusedWithoutLicence()
        {
            // The host starts on a port the OS just reported free, and the proxy below reaches the
            // server object through a URI built from that port and the server's object name.
            int port = GetFreePort();
            Program.Start("127.0.0.1", port);
            var server = (LicenseServer)Activator.GetObject(typeof(LicenseServer),
                string.Format("tcp://127.0.0.1:{0}/{1}", port, UmbertoEfficiencyPlusLicenseServer.ObjectUri));

            // With no licence file the limit is zero, so the very first request is refused and the
            // exception reports that limit.
            Assert.Equal(0, Assert.Throws<LicenseLimitException>(() => server.GetLicense("client")).Limit);
            // Releasing a seat that was never granted changes nothing: no active seats, a count of
            // 0 and serial number -1.
            new FloatingLicense("client", "", "", 0, 0, server).Release();
            Assert.Empty(server.GetActiveLicenses());
            Assert.Equal(0, server.GetLicenseCount());
            Assert.Equal(-1, server.GetSerialNo());
        }

        [Fact]
        public void SeatLeaseRunsSixtySeconds()
        {
            var seat = new FloatingLicense("client", "", "", 0, 0, new TestLicenseServer(NewLicenceFile(null)));
            // Marshalling registers the seat with remoting so it gets a lifetime lease. Disconnect
            // in the finally block unregisters it even when an assertion fails.
            RemotingServices.Marshal(seat);
            try
            {
                var lease = (ILease)RemotingServices.GetLifetimeService(seat);
                Assert.Equal(LeaseState.Active, lease.CurrentState);
                Assert.Equal(TimeSpan.FromSeconds(60), lease.InitialLeaseTime);
                // The lease starts at 60 seconds and counts down, so its remaining time lies
                // between 1 and 60 seconds.
                Assert.InRange(lease.CurrentLeaseTime, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(60));
            }
            finally
            {
                RemotingServices.Disconnect(seat);
            }
        }

        [Fact]
        public void ValidatorRechecksOnItsTimerAndFailsWhenALicenceIsInstalled()
        {
            var noLicence = new TestProvider(NewLicenceFile(null));
            new LicenseValidator(50).Start(null, noLicence);
            // Waits up to five seconds for a second read of the licence file. The test reads
            // nothing itself, so the reads come from the validator's own re-checks after Start,
            // with 50 passed to its constructor.
            Assert.True(SpinWait.SpinUntil(() => noLicence.Reads >= 2, 5000));

            var validator = new LicenseValidator(50);
            var installed = new TestProvider(NewLicenceFile("Id;Count=5|x"));
            // Validate runs once directly. The installed but unsigned file makes it throw, and
            // Failed stays set afterwards.
            Assert.Throws<InvalidOperationException>(() => validator.Validate(new LicenseValidator.LicenseAndProvider(null, installed)));
            Assert.True(validator.Failed);
        }

        [Fact]
        public void ForgedLicenceFileGrantsNoSeat()
        {
            // The data claims five seats but carries no valid signature, so the server counts none
            // and refuses with limit 0.
            var server = new TestLicenseServer(NewLicenceFile("Id;Count=5|x"));

            Assert.Equal(0, server.GetLicenseCount());
            Assert.Equal(0, Assert.Throws<LicenseLimitException>(() => server.GetLicense("client")).Limit);
        }

        [Fact]
        public void LicenceIsRefusedAsExpiredFromTheDayAfterItsExpiryDate()
        {
            // Both files are unsigned and can grant no seat, so the exception type tells the cases
            // apart. The file dated yesterday gives the expiry exception carrying that date; the
            // file dated today gives only the limit refusal.
            DateTime yesterday = DateTime.Today.AddDays(-1);
            var expired = new TestLicenseServer(NewLicenceFile("Id;Count=5|ED" + yesterday.ToString("yyyyMMdd")));
            var lastDay = new TestLicenseServer(NewLicenceFile("Id;Count=5|ED" + DateTime.Today.ToString("yyyyMMdd")));

            Assert.Equal(yesterday, Assert.Throws<LicenseExpiredException>(() => expired.GetLicense("client")).ExpiryDate);
            Assert.Throws<LicenseLimitException>(() => lastDay.GetLicense("client"));
        }

        private static int GetFreePort()
        {
            // Port 0 lets the OS choose a free port, which is read back from the bound endpoint
            // before the listener is stopped.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A licence file in the product's format that no key signed (none when authenticationData is null).
        /// </summary>
        private static string NewLicenceFile(string authenticationData)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lic");
            // The path is returned even when no file is written, which gives a provider a missing
            // licence file.
            if (authenticationData != null)
            {
                File.WriteAllText(file,
                    "<AuthenticatedLicense><ProductName>Umberto Efficiency+ (Floating License)</ProductName>" +
                    "<EncryptedLicenseKey>0123-4567-89AB-CDEF</EncryptedLicenseKey><ComputerID>0123456789ABCDEF</ComputerID>" +
                    "<AuthenticationData>" + authenticationData + "</AuthenticationData><Signature>AAAA</Signature></AuthenticatedLicense>");
            }
            return file;
        }

        /// <summary>
        /// The Efficiency+ provider's own parameters, with the licence file of a test.
        /// </summary>
        private class TestProvider : VellaliaAuthenticatedLicenseProvider
        {
            /// <summary>
            /// Read once, through reflection, from the real provider's private static field, so the
            /// tests use its parameters.
            /// </summary>
            private static readonly string Parameters = (string)typeof(UmbertoEfficiencyPlusFloatingLicenseProvider)
                .GetField("LicenseParameters", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

            private int m_Reads;

            public TestProvider(string licenseFile)
                : base(Parameters, licenseFile)
            {
            }

            public int Reads
            {
                get { return m_Reads; }
            }

            public override Infralution.Licensing.Forms.AuthenticatedLicense ReadLicense(string licenseFile)
            {
                // Interlocked keeps the count exact if the validator reads on another thread while
                // the test polls Reads.
                Interlocked.Increment(ref m_Reads);
                return base.ReadLicense(licenseFile);
            }
        }

        private class TestLicenseServer : LicenseServer
        {
            public TestLicenseServer(string licenseFile)
                : base(new TestProvider(licenseFile))
            {
            }
        }
    }
}
