/*
 * Wraps a single Dropbox file entry behind IUniversalFile so callers can locate, refresh and
 * upload it through the Dropbox API. Instances come only from the static CreateAsync factories,
 * which await the base InitializeAsync and then fill in the file name, either from the resulting
 * full path or from fetched metadata. SynchronizeWithStorageAsync looks the entry up by path, and
 * by id if asked, then feeds non-folder metadata into UpdateFileInfo, which refreshes the details,
 * id, display path, normalized full path and name. Upload synchronizes first so it can choose
 * between overwriting and adding. Equality and hashing compare full path and owner name ignoring
 * case.
 */
namespace Vellalia.Shared.FileHandling.UniversalFiles
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Threading.Tasks;

	using Dropbox.Api;
	using Dropbox.Api.Files;

	using Vellalia.Shared.FileHandling.Helper;
	using Vellalia.Shared.FileHandling.Storages.Dropbox;

	internal sealed class UniversalFileDropbox : UniversalItemDropbox, IUniversalFile
	{
		/// <summary>
		/// Starts empty so it is never null, and is set by the factories and refreshed by
		/// UpdateFileInfo.
		/// </summary>
		public string FileNameWithoutPath { get; private set; } = string.Empty;

		/// <summary>
		/// Private because a constructor cannot await; the CreateAsync factories finish
		/// initialization before handing the object out.
		/// </summary>
		private UniversalFileDropbox(
			UniversalFolderDropbox? parentFolder = null)
			: base(parentFolder)
		{
		}

		public static async Task<UniversalFileDropbox> CreateAsync(
			string accessToken,
			string fileIdentifier)
		{
			// The first part of the identifier is discarded; only the path and id are passed on to
			// the path-based factory.
			UniversalItemDropboxHelper.ParseIdentifier(fileIdentifier, out _, out var filePath, out var fileId);
			return await CreateAsync(accessToken, filePath, fileId);
		}

		public static async Task<UniversalFileDropbox> CreateAsync(
			string accessToken,
			string filePath,
			string? fileId)
		{
			var ret = new UniversalFileDropbox();

			await ret.InitializeAsync(accessToken, filePath, fileId);
			// Runs after InitializeAsync has completed, so the name comes from whatever FullPath
			// it leaves; a path ending in /docs/report.pdf gives report.pdf.
			ret.FileNameWithoutPath = Path.GetFileName(ret.FullPath);

			return ret;
		}

		public static async Task<UniversalFileDropbox> CreateAsync(
			string accessToken,
			Metadata metadata,
			UniversalFolderDropbox? parentFolder = null)
		{
			var ret = new UniversalFileDropbox(parentFolder);

			// Passes the lower-case path and the file id, or the folder id for folder metadata; a
			// folder entry then makes UpdateFileInfo throw.
			await ret.InitializeAsync(
				accessToken,
				metadata.PathLower,
				metadata.AsFile?.Id ?? metadata.AsFolder?.Id);

			// Name, id and display path come straight from the given metadata, so no extra lookup
			// is needed.
			ret.UpdateFileInfo(metadata);

			return ret;
		}

		/// <summary>
		/// No resource URL is offered for Dropbox files; callers get an empty string rather than
		/// null.
		/// </summary>
		public string ResourceUrl => string.Empty;

		/// <summary>
		/// Tries the path first and falls back to the id only when lookUpById is set. A folder
		/// found at the path gives NotFound, and its metadata is not passed to UpdateFileInfo.
		/// </summary>
		internal override async Task<UniversalItemSearchResult> SynchronizeWithStorageAsync(
			bool lookUpById = false)
		{
			var searchResult = UniversalItemSearchResult.NotFound;

			Log.Value.Info("SynchronizeWithStorageAsync - Trying to find file " + this.FileNameWithoutPath + " by path");

			Metadata? metaData = null;
			try
			{
				metaData = await DropboxHelper
					.FindMetaDataAsync(this.ApiSpecificItemPath, this.DropboxClient);

				// A successful lookup can still return folder or deleted metadata; only file
				// metadata counts as found.
				searchResult = metaData.AsFile != null
					? UniversalItemSearchResult.FoundByPath
					: UniversalItemSearchResult.NotFound;

				Log.Value.Info("Found");
			}
			catch (ApiException<GetMetadataError>)
			{
				Log.Value.Info("Not found");

				// Only a GetMetadataError failure gets here; any other exception leaves the
				// method.
				if (lookUpById)
				{
					Log.Value.Info("SynchronizeWithStorageAsync - Trying to find file " + this.FileNameWithoutPath + " by ID");

					try
					{
						// The second lookup passes the stored id where the path went before.
						metaData = await DropboxHelper
							.FindMetaDataAsync(this.StorageSpecificId, this.DropboxClient);
						searchResult = metaData.AsFile != null
							? UniversalItemSearchResult.FoundById
							: UniversalItemSearchResult.NotFound;

						Log.Value.Info("Found");
					}
					catch (ApiException<GetMetadataError>)
					{
						searchResult = UniversalItemSearchResult.NotFound;

						Log.Value.Info("Not found");
					}
				}
				else
				{
					Log.Value.Info("SynchronizeWithStorageAsync - Not trying to find file by ID");
				}
			}

			// Runs for any metadata returned except a folder's, so UpdateFileInfo may throw
			// for deleted entries.
			if (metaData != null && metaData.AsFolder == null)
			{
				this.UpdateFileInfo(metaData);
			}

			return searchResult;
		}

		internal async Task Upload(UniversalFileDropbox file, Stream stream)
		{
			// Read before uploading so the log shows the size as given; a stream that cannot
			// report its length throws here.
			var streamLengthInBytes = stream.Length;

			var itemSearchResult = await this.SynchronizeWithStorageAsync();
			// Started after synchronization, so the logged time covers only the upload call.
			var watch = Stopwatch.StartNew();
			FileMetadata? metaData;

			// Only a hit by path selects Overwrite; NotFound and FoundById both use Add.
			if (itemSearchResult == UniversalItemSearchResult.FoundByPath)
			{
				metaData = await this.DropboxClient.Files.UploadAsync(
					file.ApiSpecificItemPath,
					WriteMode.Overwrite.Instance,
					body: stream);

				watch.Stop();
				var elapsedMs = watch.ElapsedMilliseconds;
				file.Log.Value.Info($"The file was overwritten: The given stream has a size of {streamLengthInBytes} bytes. The upload process took {elapsedMs} ms");
			}
			else
			{
				metaData = await this.DropboxClient.Files.UploadAsync(
					file.ApiSpecificItemPath,
					WriteMode.Add.Instance,
					body: stream);

				watch.Stop();
				file.Log.Value.Info($"The file was added: The given stream has a size of {streamLengthInBytes} bytes. The upload process took {watch.ElapsedMilliseconds} ms");
			}

			this.UpdateFileInfo(metaData);
		}

		/// <summary>
		/// Throws for null, deleted or folder metadata before any state changes, so a rejected call
		/// leaves the previous details in place.
		/// </summary>
		private void UpdateFileInfo(Metadata metaData)
		{
			if (metaData == null)
			{
				this.Log.Value.Error("UpdateFileInfo: metaData was null");
				throw new ArgumentNullException();
			}

			var deletedMetaData = metaData.AsDeleted;
			if (deletedMetaData != null)
			{
				var itemType = deletedMetaData.IsFile ? "File" : "Folder";
				throw new Exceptions.UniversalFileNotFoundException(
					deletedMetaData.Name,
					itemType + " is deleted");
			}

			if (metaData.AsFolder != null)
			{
				throw new Exceptions.UniversalFileNotFoundException(
					metaData.Name,
					"Item is a folder");
			}

			this.FileDetails = metaData;
			// Folder metadata is rejected above, so AsFile is set here.
			this.StorageSpecificId = this.FileDetails.AsFile.Id;
			this.ApiSpecificItemPath = this.FileDetails.PathDisplay;
			// ApiSpecificItemPath keeps the display casing returned by the API, while FullPath
			// holds its normalized form.
			this.FullPath = this.ApiSpecificItemPath.NormalizePath();
			this.FileNameWithoutPath = Path.GetFileName(this.FullPath);
		}

		public override bool Equals(object? obj)
		{
			return obj is UniversalFileDropbox other && this.Equals(other);
		}

		private bool Equals(
			UniversalFileDropbox other)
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
				// Both parts are lower-cased so values that Equals treats as equal hash alike;
				// unchecked lets the multiply by 397 wrap instead of throwing.
				return ((this.FullPath != null ? this.FullPath.ToLowerInvariant().GetHashCode() : 0) * 397)
					   ^ (this.OwnerAccountName != null
						   ? this.OwnerAccountName.ToLowerInvariant().GetHashCode()
						   : 0);
			}
		}
	}
}
