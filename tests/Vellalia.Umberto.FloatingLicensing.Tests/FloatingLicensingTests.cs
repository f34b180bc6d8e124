/*
 * Checks that the floating-licence servers hand out no seat without a validly signed licence, and
 * that the Efficiency provider's licence file keeps its server fields when read and written. Each
 * server's GetLicense must throw LicenseLimitException with a limit of 0. NewLicenceFile writes an
 * unsigned licence file to a fresh temp path, or only returns the path. TestProvider borrows the
 * Efficiency provider's private parameter string through reflection, so the tests read and write
 * files as that product does. TestLicenseServer wraps such a provider.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;
using Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider;
using Vellalia.Umberto.FloatingLicensing.LicenseServers;
using Xunit;

namespace Vellalia.Umberto.FloatingLicensing.Tests
{
    public class FloatingLicensingTests
    {
        [Fact]
        public void LicenseServersRefuseSeatsWithoutLicence()
        {
            LicenseServer[] servers =
            {
                new UmbertoCarbonFootprintLicenseServer(), new UmbertoChemistryLicenseServer(), new UmbertoEfficiencyLicenseServer(),
                new UmbertoLCALicenseServer(), new UmbertoMFCALicenseServer(), new UmbertoUniversalLicenseServer(), new bwMFCALicenseServer()
            };

            foreach (LicenseServer server in servers)
            {
                // Every server, built with its default constructor, must refuse the seat and
                // report a limit of 0.
                Assert.Equal(0, Assert.Throws<LicenseLimitException>(() => server.GetLicense("client")).Limit);
            }
        }

        [Fact]
        public void ForgedLicenceFileGrantsNoSeat()
        {
            // The file claims five seats, but its signature is not a real one, so that count must
            // not be honoured and the limit stays 0.
            var server = new TestLicenseServer(NewLicenceFile("<AuthenticationData>Id;Count=5|x</AuthenticationData><Signature>AAAA</Signature>"));

            Assert.Equal(0, Assert.Throws<LicenseLimitException>(() => server.GetLicense("client")).Limit);
        }

        [Fact]
        public void LicenceFileKeepsTheServerFieldsAndAPlainKeyFileIsNoLicence()
        {
            // The provider is read, written back to a second path through WriteLicense and reread,
            // so both the reader and the writer must keep ProductInfoFromServer and
            // MaxAuthentications.
            var provider = new TestProvider(NewLicenceFile("<ProductInfoFromServer>Info</ProductInfoFromServer><MaxAuthentications>3</MaxAuthentications>"));
            var license = (UmbertoAuthenticatedLicense)provider.ReadLicense(provider.LicenseFile);
            // Null gives only a fresh path with no file behind it; the XmlTextWriter below creates
            // the file.
            var file = NewLicenceFile(null);
            using (var writer = new XmlTextWriter(file, null))
            {
                provider.WriteLicense(writer, license);
            }
            var reread = (UmbertoAuthenticatedLicense)provider.ReadLicense(file);

            Assert.Equal("Info", reread.ProductInfoFromServer);
            Assert.Equal(3, reread.MaxAuthentications);
            // A file holding only a key string, not the XML licence format, must read as null
            // rather than throw.
            File.WriteAllText(file, "0123-4567-89AB-CDEF");
            Assert.Null(provider.ReadLicense(file));
        }

        /// <summary>
        /// A licence file in the product's format that no key signed, with the given extra elements
        /// (no file when extraElements is null).
        /// </summary>
        private static string NewLicenceFile(string extraElements)
        {
            // A GUID name keeps each test's file apart in the shared temp folder.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lic");
            if (extraElements != null)
            {
                File.WriteAllText(file,
                    "<AuthenticatedLicense><ProductName>Umberto Efficiency (Floating License)</ProductName>" +
                    "<EncryptedLicenseKey>0123-4567-89AB-CDEF</EncryptedLicenseKey><ComputerID>0123456789ABCDEF</ComputerID>" +
                    extraElements + "</AuthenticatedLicense>");
            }
            return file;
        }

        /// <summary>
        /// The Efficiency provider's own parameters, with the licence file of a test.
        /// </summary>
        private class TestProvider : VellaliaAuthenticatedLicenseProvider
        {
            /// <summary>
            /// LICENSE_PARAMETERS is a private static field of the Efficiency provider. If it were
            /// renamed, GetField would return null and this initializer would throw.
            /// </summary>
            private static readonly string Parameters = (string)typeof(UmbertoEfficiencyFloatingLicenseProvider)
                .GetField("LICENSE_PARAMETERS", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

            public TestProvider(string licenseFile)
                : base(Parameters, licenseFile)
            {
                // The base class gets the path too; the property keeps it so the test can pass it
                // back to ReadLicense.
                LicenseFile = licenseFile;
            }

            public string LicenseFile { get; private set; }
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
