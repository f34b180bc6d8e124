/*
 * Wraps a single Google Drive file behind IUniversalFile, built only through static CreateAsync
 * factories that initialize the base item with a credential, a GoogleDriveService, a path, a
 * parent path id and a file id. SynchronizeWithStorageAsync looks the file up by path and, if
 * asked, by id, treating the folder MIME type as not found, and passes any metadata returned to
 * UpdateFileInfo. UpdateFileInfo rejects trashed entries and records the metadata and its id.
 * Upload synchronizes first, then updates the existing file or creates a new one. Equality and
 * hashing compare full path and owner name ignoring case.
 */
namespace Vellalia.Shared.FileHandling.UniversalFiles
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Threading.Tasks;

	using Google.Apis.Auth.OAuth2;
	using Google.Apis.Drive.v3.Data;

	using Vellalia.Shared.FileHandling.Exceptions;
	using Vellalia.Shared.FileHandling.Storages.GoogleDrive;

	using File = Google.Apis.Drive.v3.Data.File;

	/// <summary>
	/// Represents a file in a Google Drive.
	/// </summary>
	internal sealed class UniversalFileGoogleDrive : UniversalItemGoogleDrive, IUniversalFile
	{
		public string FileNameWithoutPath { get; private set; } = string.Empty;

		/// <summary>
		/// Private because a constructor cannot await; instances come from the factories.
		/// </summary>
		private UniversalFileGoogleDrive(UniversalFolderGoogleDrive? parentFolder = null)
			: base(parentFolder)
		{
		}

		public static async Task<UniversalFileGoogleDrive> CreateAsync(
			UserCredential accessToken,
			string fileIdentifier)
		{
			// The identifier carries a path, a parent id and a file id, and a new
			// GoogleDriveService is built from the credential for this item alone.
			UniversalItemGoogleDriveHelper.ParseIdentifier(fileIdentifier, out _, out var filePath, out var parentId, out var fileId);
			return await CreateAsync(accessToken, new GoogleDriveService(accessToken), filePath, parentId, fileId);
		}

		public static async Task<UniversalFileGoogleDrive> CreateAsync(
			UserCredential accessToken,
			GoogleDriveService googleDriveService,
			string filePath,
			string pathId,
			string fileId)
		{
			var ret = new UniversalFileGoogleDrive();

			await ret.InitializeAsync(accessToken, googleDriveService, filePath, pathId, fileId);
			// Set after InitializeAsync has completed, so the name reflects the FullPath it
			// leaves.
			ret.FileNameWithoutPath = Path.GetFileName(ret.FullPath);

			return ret;
		}

		public static async Task<UniversalFileGoogleDrive> CreateAsync(
			UserCredential accessToken,
			GoogleDriveService googleDriveService,
			Google.Apis.Drive.v3.Data.File metadata,
			UniversalFolderGoogleDrive? parentFolder = null)
		{
			var ret = new UniversalFileGoogleDrive(parentFolder);

			// Joins the parent's path and the item name; with no parent the result is just the
			// separator followed by the name.
			var filePath = (parentFolder?.ItemPath ?? string.Empty) + Constants.PathSeparator + metadata.Name;
			// The parent's API path serves as the path id, and is empty for a file without a
			// parent.
			var pathId = parentFolder?.ApiSpecificItemPath ?? string.Empty;

			await ret.InitializeAsync(accessToken, googleDriveService, filePath, pathId, metadata.Id);
			// Fails with an exception if the listed item is already trashed.
			ret.UpdateFileInfo(metadata);

			return ret;
		}

		/// <summary>
		/// No resource URL is offered for Drive files; callers get an empty string rather than
		/// null.
		/// </summary>
		public string ResourceUrl => string.Empty;

		internal override async Task<UniversalItemSearchResult> SynchronizeWithStorageAsync(
			bool lookUpById = false)
		{
			this.Log.Value.Info("SynchronizeWithStorageAsync - Trying to find file " + this.FileNameWithoutPath + " by path");

			var searchResult = UniversalItemSearchResult.NotFound;

			File? metaData = null;
			try
			{
				// Any exception here, not only a not-found error, leads to the id fallback branch.
				metaData = await this.GoogleDriveService.FindMetaDataByPathAsync(this.ItemPath);
				// Folder metadata counts as NotFound but stays in metaData and still reaches
				// UpdateFileInfo below.
				searchResult = metaData is not null && metaData.MimeType != "application/vnd.google-apps.folder"
					? UniversalItemSearchResult.FoundByPath
					: UniversalItemSearchResult.NotFound;

				this.Log.Value.Info("Found");
			}
			catch (Exception)
			{
				this.Log.Value.Info("Not found");

				if (lookUpById)
				{
					this.Log.Value.Info("SynchronizeWithStorageAsync - Trying to find file " + this.FileNameWithoutPath + " by ID");

					try
					{
						metaData = await this.GoogleDriveService.FindMetaDataAsync(this.StorageSpecificId);
						// A null result or a folder MIME type gives NotFound. A hit by id reports
						// FoundByPath, not FoundById.
						searchResult = metaData is not null && metaData.MimeType != "application/vnd.google-apps.folder"
							? UniversalItemSearchResult.FoundByPath
							: UniversalItemSearchResult.NotFound;

						this.Log.Value.Info("Found");
					}
					catch (Exception)
					{
						searchResult = UniversalItemSearchResult.NotFound;
						this.Log.Value.Info("Not found");
					}
				}
				else
				{
					this.Log.Value.Info("SynchronizeWithStorageAsync - Not trying to find file by ID");
				}
			}

			// Sits outside both try blocks, so a trashed entry makes UpdateFileInfo throw out of
			// this method.
			if (metaData != null)
			{
				this.UpdateFileInfo(metaData);
			}

			return searchResult;
		}

		/// <summary>
		/// FullPath is not changed here, so the refreshed name still comes from the path set
		/// earlier.
		/// </summary>
		private void UpdateFileInfo(Google.Apis.Drive.v3.Data.File metaData)
		{
			if (metaData == null)
			{
				this.Log.Value.Error("UpdateFileInfo: metaData was null");
				throw new ArgumentNullException();
			}

			// Trashed is a nullable bool; only an explicit true counts as deleted, and null counts
			// as present.
			if (metaData.Trashed == true)
			{
				var itemType = metaData.MimeType != "application/vnd.google-apps.folder" ? "File" : "Folder";
				throw new UniversalFileNotFoundException(metaData.Name, itemType + " is deleted");
			}

			this.FileDetails = metaData;
			this.StorageSpecificId = this.FileDetails.Id;
			this.FileNameWithoutPath = Path.GetFileName(this.FullPath);
		}

		internal async Task Upload(UniversalFileGoogleDrive file, Stream stream)
		{
			var streamLengthInBytes = stream.Length;

			File? metaData = null;

			// Refreshes this instance first so the branch below knows whether a file already sits
			// at the path.
			var itemSearchResult = await this.SynchronizeWithStorageAsync();
			// Started after the lookup, so the logged time covers only the transfer.
			var watch = Stopwatch.StartNew();

			if (itemSearchResult == UniversalItemSearchResult.FoundByPath)
			{
				// An existing file is updated in place using file's id and current details; every
				// other result creates a new file under file's API path and name.
				metaData = await this.GoogleDriveService.UploadAsync(
					file.StorageSpecificId,
					file.FileDetails,
					stream);

				watch.Stop();
				var elapsedMs = watch.ElapsedMilliseconds;
				file.Log.Value.Info($"The file was overwritten: The given stream has a size of {streamLengthInBytes} bytes. The upload process took {elapsedMs} ms");
			}
			else
			{
				metaData = await this.GoogleDriveService.CreateAsync(
					file.ApiSpecificItemPath,
					file.FileNameWithoutPath,
					stream,
					null);

				watch.Stop();
				file.Log.Value.Info($"The file was added: The given stream has a size of {streamLengthInBytes} bytes. The upload process took {watch.ElapsedMilliseconds} ms");
			}

			// A null result from either service call makes UpdateFileInfo throw
			// ArgumentNullException.
			this.UpdateFileInfo(metaData);
		}

		public override bool Equals(object? obj)
		{
			return obj is UniversalFileGoogleDrive other && this.Equals(other);
		}

		private bool Equals(
			UniversalFileGoogleDrive other)
		{
			// A null owner counts as an empty one, so two files with no owner and the same path in
			// any casing are equal.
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
				// Lower-casing keeps hashes equal for values that Equals treats as equal;
				// unchecked lets the multiply by 397 wrap.
				return ((this.FullPath != null ? this.FullPath.ToLowerInvariant().GetHashCode() : 0) * 397)
					   ^ (this.OwnerAccountName != null
						   ? this.OwnerAccountName.ToLowerInvariant().GetHashCode()
						   : 0);
			}
		}
	}
}
