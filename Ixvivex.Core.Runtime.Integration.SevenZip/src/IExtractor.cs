using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

// ReSharper disable CheckNamespace
namespace Ixvivex.Core.Runtime.Integration.SevenZip
{
  /// <summary>
  /// Base interface for an extractor.
  /// </summary>
  public interface IExtractor : IDisposable
  {
    /// <summary>
    /// Gets the archive file names.
    /// </summary>
    IEnumerable<string> ArchiveFileNames { get; }

    /// <summary>
    /// Gets the filename (the archive).
    /// </summary>
    string Filename { get; }

    /// <summary>
    /// Gets the archive file data.
    /// </summary>
    ReadOnlyCollection<ArchiveFileInfo> ArchiveFileData { get; }

    /// <summary>
    /// Extracts the archive to a folder.
    /// </summary>
    void Extract();
  }
}
