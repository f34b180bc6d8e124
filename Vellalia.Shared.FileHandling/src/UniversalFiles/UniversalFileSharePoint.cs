/*
 * Wraps a drive item reached through a Microsoft Graph client as an IUniversalFile. Static
 * CreateAsync factories initialize the base item from an authentication result plus file id, drive
 * id and path, either parsed from an identifier or read from a DriveItem.
 * SynchronizeWithStorageAsync finds the item by path or, when allowed, by id and passes it to
 * UpdateItemInfo, which adds the file name and web URL to the base refresh. Upload sends the
 * stream to the file's path and refreshes that file from the returned item.
 */
namespace Vellalia.Shared.FileHandling.UniversalFiles
{
	using System;
	using System.IO;
	using System.Threading.Tasks;

	using Microsoft.Graph;
	using Microsoft.Identity.Client;

	using Vellalia.Shared.FileHandling.Exceptions;
	using Vellalia.Shared.FileHandling.Helper;
	using Vellalia.Shared.FileHandling.Storages.SharePoint;

	internal sealed class UniversalFileSharePoint : UniversalItemSharePoint, IUniversalFile
	{
		private UniversalFileSharePoint(
			UniversalFolderSharePoint? parentFolder = null)
			: base(parentFolder)
		{
		}

		public static async Task<UniversalFileSharePoint> CreateAsync(
			AuthenticationResult authenticationResult,
			string fileIdentifier)
		{
			// The identifier splits into a comma-separated drive id and path, a path id and a file
			// id.
			UniversalItemSharePointHelper.ParseIdentifier(
				fileIdentifier,
				out _,
				out var commaSeparatedDriveIdAndPath,
				out var pathId,
				out var fileId);

			// Arguments are reordered: the file id goes first and the combined drive-id-and-path
			// value is passed as driveId.
			return await CreateAsync(authenticationResult, fileId!, commaSeparatedDriveIdAndPath, pathId!);
		}

		internal static async Task<UniversalFileSharePoint> CreateAsync(
			AuthenticationResult authenticationResult,
			string fileId,
			string driveId,
			string path)
		{
			var ret = new UniversalFileSharePoint();
			await ret.InitializeAsync(authenticationResult, fileId, driveId, path);

			// Read after InitializeAsync has completed, so the name reflects the FullPath it
			// leaves.
			ret.FileNameWithoutPath = Path.GetFileName(ret.FullPath);

			return ret;
		}

		internal static async Task<UniversalFileSharePoint> CreateAsync(
			AuthenticationResult authenticationResult,
			DriveItem driveItem,
			UniversalFolderSharePoint? parentFolder = null)
		{
			var ret = new UniversalFileSharePoint(parentFolder);

			// Requires driveItem.ParentReference to be set, since the drive id is read from it.
			await ret.InitializeAsync(authenticationResult, driveItem.Id, driveItem.ParentReference.DriveId, driveItem.GetFilePath());
			ret.UpdateItemInfo(driveItem);

			return ret;
		}

		public string FileNameWithoutPath { get; private set; }

		/// <summary>
		/// Set only by UpdateItemInfo from the item's web URL, so it stays null for files built
		/// from an identifier until they are synchronized.
		/// </summary>
		public string ResourceUrl { get; private set; }

		internal override async Task<UniversalItemSearchResult> SynchronizeWithStorageAsync(
			bool lookUpByIdAllowed = false)
		{
			// Without a Graph client no lookup is possible, so the file reports NotFound instead
			// of throwing.
			if (this.GraphClient is null)
			{
				this.Log.Value.Info("SynchronizeWithStorageAsync - Could not search for the file because the GraphClient wasn't set");
				return UniversalItemSearchResult.NotFound;
			}

			this.Log.Value.Info("SynchronizeWithStorageAsync - Trying to find file " + this.FileNameWithoutPath + " by path");

			var searchResult = UniversalItemSearchResult.NotFound;
			try
			{
				DriveItem? item = null;
				try
				{
					item = await SharepointHelper
						.FindDriveItemByPathAsync(
							this.ApiSpecificItemPath!,
							this.FileDriveId!,
							this.GraphClient);

					searchResult = UniversalItemSearchResult.FoundByPath;
					this.Log.Value.Info("Found");
				}
				catch (UniversalFileNotFoundException)
				{
					this.Log.Value.Info("Not found");

					// The id fallback needs both permission and a stored id; an empty id skips it.
					if (lookUpByIdAllowed && string.IsNullOrEmpty(this.StorageSpecificId) == false)
					{
						this.Log.Value.Info("SynchronizeWithStorageAsync - Trying to find folder " + this.FileNameWithoutPath + " by ID");

						// A not-found error from this lookup falls through to the outer handler
						// and becomes NotFound.
						item = await SharepointHelper
							.FindDriveItemByIdAsync(
								this.StorageSpecificId,
								this.FileDriveId,
								this.GraphClient);

						searchResult = UniversalItemSearchResult.FoundById;
						this.Log.Value.Info("Found");
					}
					else
					{
						this.Log.Value.Info("SynchronizeWithStorageAsync - Not trying to find folder by ID");
					}
				}

				// item stays null when the fallback was skipped, leaving the current details
				// untouched.
				if (item != null)
				{
					this.UpdateItemInfo(item);
				}
			}
			catch (UniversalFileNotFoundException)
			{
				searchResult = UniversalItemSearchResult.NotFound;
				this.Log.Value.Info("Not found");
			}
			catch (ServiceException)
			{
				searchResult = UniversalItemSearchResult.NotFound;
			}
			catch (OperationCanceledException ex)
			{
				this.Log.Value.Error("Operation 'SynchronizeWithStorageAsync' was canceled - the timeout was reached: " + ex.Message.Trim());
				// Cancellation is logged and rethrown, so a timeout reaches the caller instead of
				// reading as NotFound.
				throw;
			}

			return searchResult;
		}

		private protected override void UpdateItemInfo(
			DriveItem item)
		{
			// The base refresh runs first; the name is then read from FullPath as it stands after
			// that call.
			base.UpdateItemInfo(item);
			this.FileNameWithoutPath = Path.GetFileName(this.FullPath);
			this.ResourceUrl = item.WebUrl;
		}

		/// <summary>
		/// No lookup comes before the upload; the stream goes straight to file's path, and file,
		/// not this instance, is refreshed from the returned item.
		/// </summary>
		internal async Task Upload(UniversalFileSharePoint file, Stream stream)
		{
			var item = await SharepointHelper
				.OneDriveUploadLargeFileUsingPathAsync(stream, file.GraphClient!, file.FileDriveId!, file.ApiSpecificItemPath!);

			file.UpdateItemInfo(item);
		}

		public override bool Equals(object? obj)
		{
			return obj is UniversalFileSharePoint other && this.Equals(other);
		}

		private bool Equals(
			UniversalFileSharePoint other)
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
