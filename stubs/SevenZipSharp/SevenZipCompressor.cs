// Stand-in for SevenZip.SevenZipCompressor of SevenZipSharp: writes files into a new 7z archive,
// through SharpCompress's SevenZipWriter.
using System;
using System.IO;
using System.Linq;

using SharpCompress.Writers.SevenZip;

namespace SevenZip
{
  public class SevenZipCompressor : SevenZipBase
  {
    /// <summary>
    /// Writes the files into a new 7z archive (an existing one is overwritten). The entries are named
    /// by their path below the files' common folder.
    /// </summary>
    /// <exception cref="NotSupportedException">A password was given: SharpCompress writes no encrypted 7z.</exception>
    public void CompressFilesEncrypted(string archiveName, string password, params string[] fileFullNames)
    {
      if(!string.IsNullOrEmpty(password))
      {
        throw new NotSupportedException("Writing password-protected 7z archives is not supported.");
      }

      var fullNames = fileFullNames.Select(Path.GetFullPath).ToArray();
      var commonFolder = GetCommonFolder(fullNames);

      using(var archiveStream = File.Create(archiveName))
      using(var writer = new SevenZipWriter(archiveStream, new SevenZipWriterOptions()))
      {
        foreach(var fullName in fullNames)
        {
          using(var fileStream = File.OpenRead(fullName))
          {
            writer.Write(fullName.Substring(commonFolder.Length), fileStream, File.GetLastWriteTime(fullName));
          }
        }
      }
    }

    private static string GetCommonFolder(string[] fullNames)
    {
      if(fullNames.Length == 0)
      {
        return string.Empty;
      }

      var folder = Path.GetDirectoryName(fullNames[0]).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      while(!fullNames.All(n => n.StartsWith(folder, StringComparison.OrdinalIgnoreCase)))
      {
        folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar)).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      }

      return folder;
    }
  }
}
