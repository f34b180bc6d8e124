/*
 * Sends files through SevenZipProvider in a fresh temporary folder. One test compresses two files,
 * lists them and extracts them again; the other test damages the archive and expects extraction to
 * fail. The constructor builds an input tree that has a subfolder, and Dispose deletes the whole
 * folder recursively.
 */
using System;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime.Integration.SevenZip;
using Ixvivex.Core.Runtime.Integration.SevenZip.Advanced;
using Xunit;

namespace Ixvivex.Core.Runtime.Integration.SevenZip.Tests
{
    public class SevenZipProviderTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public SevenZipProviderTests()
        {
            Directory.CreateDirectory(Path.Combine(m_Folder, "in", "sub"));
            // This text is 34 characters long, the size the listing check below expects for the
            // first entry.
            File.WriteAllText(Path.Combine(m_Folder, "in", "a.txt"), "first file, first file, first file");
            File.WriteAllText(Path.Combine(m_Folder, "in", "sub", "b.txt"), "second");
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        [Fact]
        public void CompressedFilesAreListedAndExtractedAgain()
        {
            var provider = new SevenZipProvider();
            var archive = Path.Combine(m_Folder, "files.7z");
            var target = Path.Combine(m_Folder, "out");

            provider.CreateCompressor(new CompressorConfiguration(archive, new[] { Path.Combine(m_Folder, "in", "a.txt"), Path.Combine(m_Folder, "in", "sub", "b.txt") })).Compress();
            using (var extractor = provider.CreateExtractor(new ExtractorConfiguration(archive, target)))
            {
                // The sizes follow the order the files were given in: 34 for a.txt and 6 for
                // "second". Both texts are ASCII, so each character is one byte.
                Assert.Equal(new long[] { 34, 6 }, extractor.ArchiveFileData.Select(d => d.Size));
                Assert.Equal(2, extractor.ArchiveFileNames.Count());
                extractor.Extract();
            }

            Assert.Equal("first file, first file, first file", File.ReadAllText(Path.Combine(target, "a.txt")));
            // The test expects the relative folder "sub" to come back under the target, so b.txt
            // is read from out/sub.
            Assert.Equal("second", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
        }
    
        [Fact]
        public void ExtractingDamagedDataFailsWithInvalidOperation()
        {
            var provider = new SevenZipProvider();
            var archive = Path.Combine(m_Folder, "files.7z");

            provider.CreateCompressor(new CompressorConfiguration(archive, new[] { Path.Combine(m_Folder, "in", "a.txt") })).Compress();
            var bytes = File.ReadAllBytes(archive);
            // XOR with 0x55 flips bits in the six bytes at offsets 34 to 39 and leaves the file
            // length unchanged.
            for (var i = 34; i < 40; i++)
            {
                bytes[i] ^= 0x55;
            }
            File.WriteAllBytes(archive, bytes);

            using (var extractor = provider.CreateExtractor(new ExtractorConfiguration(archive, Path.Combine(m_Folder, "out"))))
            {
                // The provider is expected to wrap the library's ExtractionFailedException in an
                // InvalidOperationException, with the original kept as the inner exception.
                var ex = Assert.Throws<InvalidOperationException>(() => extractor.Extract());
                Assert.IsType<global::SevenZip.ExtractionFailedException>(ex.InnerException);
            }
        }
    }
}
