/*
 * Exercises the runtime's XML-backed configuration objects and its file locks. Filter sets are
 * written and read back through XmlUtils, a service attribute's configuration text is read as a
 * ServiceConfiguration, and the two IO tests work on temporary paths that their finally blocks
 * remove. Each test builds its own objects, so no state passes between them.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.Core.Runtime.IO;
using Ixvivex.Core.Utilities;
using Xunit;

namespace Ixvivex.Core.Runtime.Tests
{
    public class FilterAndConfigurationTests
    {
        [Fact]
        public void StringFilterSetIncludesAndExcludesAfterAnXmlRoundTrip()
        {
            // With PositiveIncludeByDefault false, the test expects a name that matches no include
            // pattern, such as "Vellalia.Core", to be rejected.
            var filters = new StringFilterSet { PositiveIncludeByDefault = false };
            filters.Include("Ixvivex.*");
            // "Ixvivex.Core.Runtime.TESTS" matches the include "Ixvivex.*" as well as this
            // exclude, so the exclude must win over the include, and the case-insensitive mode
            // must survive the XML round trip.
            filters.Exclude("*.Tests", FilterComparison.CaseInsensitive);

            // The assertions run on the copy read back, so a filter or setting that the XML drops
            // shows up as a wrong match.
            var xml = XmlUtils.Serialize(StringFilterSet.XmlElementName, filters);
            var read = XmlUtils.CreateFromXml<StringFilterSet>(xml);

            Assert.True(read.MeetsCriteria("Ixvivex.Core.Runtime"));
            Assert.False(read.MeetsCriteria("Ixvivex.Core.Runtime.TESTS"));
            Assert.False(read.MeetsCriteria("Vellalia.Core"));
        }

        [Fact]
        public void ReadingAFilterSetWithAnUnknownElementFails()
        {
            // The other element is not part of a filter set, so reading it must fail with
            // PlatformConfigurationException.
            const string xml = "<filters positiveInclude='true'><include pattern='a' /><other /></filters>";

            Assert.Throws<PlatformConfigurationException>(() => XmlUtils.CreateFromXml<StringFilterSet>(xml));
        }

        [Fact]
        public void ServiceAttributeConfigurationReadsAsServiceConfiguration()
        {
            var attribute = new ServiceAttribute(typeof(IServiceRegistry), typeof(ServiceRegistry), "the.registry", "the.bundle");

            var configuration = XmlUtils.CreateFromXml<ServiceConfiguration>(attribute.Configuration);

            Assert.Equal("the.registry", configuration.Id);
            // Type.GetType with true throws when a name does not resolve, so a bad type string
            // fails the test at this line.
            Assert.Equal(typeof(IServiceRegistry), System.Type.GetType(configuration.ServiceInterface, true));
            Assert.Equal(typeof(ServiceRegistry), System.Type.GetType(configuration.Implementation, true));
        }

        [Fact]
        public void AFileLockedForWritingCannotBeLockedAgain()
        {
            var path = Path.GetTempFileName();
            try
            {
                using (new FileLock(path, FileLockLevel.SelfWriting))
                {
                    // While the first SelfWriting lock is held, a second lock at the same level on
                    // the same path must throw.
                    Assert.Throws<FileLockException>(() => new FileLock(path, FileLockLevel.SelfWriting));
                }

                // Taking the lock again after the first one is disposed shows that disposing it
                // releases the file.
                using (new FileLock(path, FileLockLevel.SelfWriting))
                {
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AFailingSerializerLeavesTheExistingFileUnchanged()
        {
            // The folder is not created here, and Directory.Delete in the finally block throws if
            // it is missing, so the directory lock must create it.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                using (var directoryLock = new WeakReaderWriterDirectoryLock(path, ReaderWriterDirectoryAccess.Write, new Logging.NullLogProvider(), "test"))
                {
                    Assert.True(directoryLock.TryWrite("data", new byte[] { 1, 2, 3 }));

                    // The delegate overload runs the serializer, and its exception must reach the
                    // caller instead of becoming a false result.
                    Assert.Throws<System.InvalidOperationException>(() => directoryLock.TryWrite("data", () => { throw new System.InvalidOperationException(); }));

                    // The file must still hold the first write's three bytes, so the failed write
                    // neither truncated nor replaced it.
                    Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(path, "data")));
                }
            }
            finally
            {
                Directory.Delete(path, true);
            }
        }
    }
}
