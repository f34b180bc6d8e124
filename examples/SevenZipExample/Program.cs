/*
 * Main clears the in and out folders of earlier runs and writes three files at three depths
 * through Write. It then passes the full paths of every file under in to the provider's
 * compressor. The provider's extractor is opened on the archive and the out folder, lists the
 * entries and extracts them inside one using block. The check maps each unpacked file back under
 * in by its path relative to out, so a file with no twin there is reported as differing.
 */
using System;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime.Integration.SevenZip;
using Ixvivex.Core.Runtime.Integration.SevenZip.Advanced;

namespace SevenZipExample
{
    /// <summary>
    /// Writes a small folder tree (in the folder given as the first argument, else in a temp folder),
    /// packs it into a 7z archive with the 7z integration's compressor, lists the archive's entries,
    /// unpacks it with its extractor into another folder and compares each file with its original.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "SevenZipExample");
            string source = Path.Combine(folder, "in");
            string target = Path.Combine(folder, "out");
            string archive = Path.Combine(folder, "files.7z");
            // Where skips folders that don't exist yet, because Directory.Delete throws on a
            // missing folder.
            foreach (string path in new[] { source, target }.Where(Directory.Exists))
            {
                Directory.Delete(path, true);
            }
            Write(source, "readme.txt", "Packed and unpacked by the 7z integration.");
            // Fifty lines, for example i = 3 gives "flow3;7.5".
            Write(source, Path.Combine("data", "flows.csv"), string.Join(Environment.NewLine, Enumerable.Range(1, 50).Select(i => $"flow{i};{i * 2.5}")));
            Write(source, Path.Combine("data", "2024", "notes.txt"), "Second level below the packed folder.");

            ISevenZipProvider provider = new SevenZipProvider();
            // AllDirectories returns full paths, including data/2024/notes.txt two levels down.
            string[] files = Directory.GetFiles(source, "*", SearchOption.AllDirectories);
            provider.CreateCompressor(new CompressorConfiguration(archive, files)).Compress();
            Console.WriteLine($"Packed {files.Length} files into {archive} ({new FileInfo(archive).Length} bytes)");

            using (IExtractor extractor = provider.CreateExtractor(new ExtractorConfiguration(archive, target)))
            {
                Console.WriteLine("Entries:");
                // Zip pairs names and data by position and stops at the shorter of the two
                // sequences.
                foreach (var entry in extractor.ArchiveFileNames.Zip(extractor.ArchiveFileData, (name, data) => new { name, data.Size }))
                {
                    Console.WriteLine($"  {entry.name} ({entry.Size} bytes)");
                }
                extractor.Extract();
            }

            Console.WriteLine($"Unpacked into {target}:");
            foreach (string file in Directory.GetFiles(target, "*", SearchOption.AllDirectories).OrderBy(f => f))
            {
                // The + 1 also drops the separator after out: ".../out/data/flows.csv" gives
                // "data/flows.csv".
                string relative = file.Substring(target.Length + 1);
                string original = Path.Combine(source, relative);
                // Checking File.Exists first reports a file with no original as differing instead
                // of throwing.
                bool same = File.Exists(original) && File.ReadAllBytes(original).SequenceEqual(File.ReadAllBytes(file));
                Console.WriteLine($"  {relative} ({new FileInfo(file).Length} bytes): {(same ? "same as the original" : "DIFFERS from the original")}");
            }
        }

        private static void Write(string root, string relative, string text)
        {
            string path = Path.Combine(root, relative);
            // CreateDirectory makes every missing level, such as in/data/2024, and does nothing if
            // the folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }
    }
}
