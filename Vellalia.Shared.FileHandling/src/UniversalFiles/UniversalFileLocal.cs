/*
 * Represents a local file system file behind IUniversalFile, built from an identifier string or a
 * FileSystemInfo through the base class, with the name taken from the full path once the base
 * constructor has run. Synchronization is a plain existence check, and the full path doubles as
 * the resource URL. Equality and hashing compare full path and owner name ignoring case.
 */
namespace Vellalia.Shared.FileHandling.UniversalFiles
{
	using System;
	using System.IO;

	using Vellalia.Shared.FileHandling.Helper;

	internal sealed class UniversalFileLocal : UniversalItemLocal, IUniversalFile
	{
		public UniversalFileLocal(
			string fileIdentifier,
			UniversalFolderLocal? parentFolder = null)
			: base(fileIdentifier, parentFolder)
		{
			this.FileNameWithoutPath = Path.GetFileName(this.FullPath);
		}

		internal UniversalFileLocal(
			FileSystemInfo fileInfo,
			UniversalFolderLocal? parentFolder = null)
			: base(fileInfo, parentFolder)
		{
			this.FileNameWithoutPath = Path.GetFileName(this.FullPath);
		}

		public string FileNameWithoutPath { get; }

		public string ResourceUrl => this.FullPath;

		internal override UniversalItemSearchResult SynchronizeWithStorage()
		{
			// File.Exists is false for a directory, so a folder at this path gives NotFound; this
			// method never reports FoundById.
			if (File.Exists(this.FullPath) == false)
			{
				return UniversalItemSearchResult.NotFound;
			}

			return UniversalItemSearchResult.FoundByPath;
		}

		public override bool Equals(object? obj)
		{
			return obj is UniversalFileLocal other && this.Equals(other);
		}

		private bool Equals(
			UniversalFileLocal other)
		{
			var isSameFile = string.Equals(
				this.FullPath,
				other.FullPath,
				StringComparison.InvariantCultureIgnoreCase);

			var isSameOwner = string.Equals(
				this.OwnerAccountName ?? string.Empty,
				other.OwnerAccountName ?? string.Empty,
				StringComparison.InvariantCultureIgnoreCase);

			return isSameFile && isSameOwner;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return ((this.FullPath != null ? this.FullPath.ToLowerInvariant().GetHashCode() : 0) * 397)
					   ^ (this.OwnerAccountName != null
						   ? this.OwnerAccountName.ToLowerInvariant().GetHashCode()
						   : 0);
			}
		}
	}
}
