/*
 * Lists the files or subdirectories of a local folder, filtering out hidden entries and, for
 * directories, system entries. A null, empty, malformed or missing folder path yields an empty
 * list. The overloads without flags exclude hidden entries and, for directories, system entries
 * too.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Vellalia.Shared.FileHandling.Storages.LocalDrive
{
  internal static class LocalHelper
  {
    public static IEnumerable<FileInfo> GetFiles(string folderPath, bool includeHidden)
    {
      IList<FileInfo> items = new List<FileInfo>();

      if (!CheckIsValidDirectoryInfo(folderPath, out DirectoryInfo dir))
        return items;

      // Errors from the listing itself are not caught; only a SecurityException while reading an
      // entry's attributes is swallowed, which drops that entry.
      FileInfo[] files = dir.GetFiles();
      foreach (FileInfo file in files)
      {
        try
        {
          // A hidden file is kept only when includeHidden is true; visible files are always kept.
          if (!file.Attributes.HasFlag(FileAttributes.Hidden) || includeHidden)
            items.Add(file);
        }
        catch (System.Security.SecurityException)
        {
        }
      }

      return items;
    }

    public static IEnumerable<FileInfo> GetFiles(string folderPath)
    {
      return GetFiles(folderPath, false);
    }

    public static IEnumerable<DirectoryInfo> GetDirectories(string folderPath, bool includeHidden, bool includeSystem)
    {
      IList<DirectoryInfo> items = new List<DirectoryInfo>();
      if (!CheckIsValidDirectoryInfo(folderPath, out DirectoryInfo dir))
        return items;

      DirectoryInfo[] directories = dir.GetDirectories();
      foreach (DirectoryInfo directory in directories)
      {
        try
        {
          string directoryFullName = directory.FullName;
          bool isHidden = directory.Attributes.HasFlag(FileAttributes.Hidden);
          bool isSystem = directory.Attributes.HasFlag(FileAttributes.System);

          // Each entry is checked again for existence, and the hidden and system filters apply
          // separately, so a hidden system folder needs both flags set.
          if (Directory.Exists(directoryFullName)
            && (!isHidden || includeHidden)
            && (!isSystem || includeSystem))
            items.Add(directory);
        }
        catch (System.Security.SecurityException)
        {
        }
      }

      return items;
    }

    public static IEnumerable<DirectoryInfo> GetDirectories(string folderPath)
    {
      return GetDirectories(folderPath, false, false);
    }

    /// <summary>
    /// Any exception while building or probing the DirectoryInfo makes the path count as invalid
    /// instead of propagating.
    /// </summary>
    private static bool CheckIsValidDirectoryInfo(string path, out DirectoryInfo info)
    {
      // public bool Exists { get; } (Gets a value indicating whether the file exists.)
      bool isValid = false;

      info = null;
      if (!string.IsNullOrEmpty(path))
      {
        try
        {
          info = new DirectoryInfo(path);
          isValid = info.Exists;
        }
        catch (Exception)
        {
          info = null;      // out param must be set
        }
      }

      return isValid;
    }
  }
}
