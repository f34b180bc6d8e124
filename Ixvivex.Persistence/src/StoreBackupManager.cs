using System.IO;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents a store backup manager.
	/// </summary>
	public static class StoreBackupManager
	{
		/// <summary>
		/// Creates a copy of an existing store file.
		/// </summary>
		/// <param name="originalFilename">The original file name.</param>
		/// <param name="filenameSuffix">A suffix to append.</param>
		/// <param name="backupFileExtension">If <c>backupFileExtension</c> not provided the original file extension is reused.</param>
		public static string BackupStore( string originalFilename, string filenameSuffix, string backupFileExtension )
		{
			return BackupStore( originalFilename, filenameSuffix, backupFileExtension, null, false );
		}

		/// <summary>
		/// Creates a copy of an existing store file in a subdirectory of the original location. The directory is created if not existing.
		/// </summary>
		/// <param name="originalFilename">The original file name.</param>
		/// <param name="filenameSuffix">A suffix to append.</param>
		/// <param name="backupFileExtension">If <c>backupFileExtension</c> not provided the original file extension is reused.</param>
		/// <param name="backupSubFolderName">The directory name.</param>
		public static string BackupStoreInSubFolder( string originalFilename, string filenameSuffix, string backupFileExtension, string backupSubFolderName )
		{
			return BackupStore( originalFilename, filenameSuffix, backupFileExtension, backupSubFolderName, true );
		}

		private static string BackupStore( string originalFilename, string filenameSuffix, string backupFileExtension, string backupSubFolderName, bool inSubFolder )
		{
			string originalFilenameDirectory = Path.GetDirectoryName( originalFilename );
			if ( inSubFolder )
			{
				// The backup folder sits next to the store file and is created on demand.
				originalFilenameDirectory = Path.Combine( originalFilenameDirectory, backupSubFolderName );
				if ( !Directory.Exists( originalFilenameDirectory ) )
				{
					Directory.CreateDirectory( originalFilenameDirectory );
				}
			}

			string originalFilenameNoExtension = Path.GetFileNameWithoutExtension( originalFilename );
			if ( string.IsNullOrEmpty( backupFileExtension ) )
			{
				backupFileExtension = Path.GetExtension( originalFilename );
			}
			// The extension is appended as given, dot included. E.g. C:\data\plant.fdb with "_bak"
			// and ".fdb" gives plant_bak.fdb, then plant_bak-2.fdb, then plant_bak-3.fdb.
			string backupFilename = Path.Combine( originalFilenameDirectory, originalFilenameNoExtension + filenameSuffix + backupFileExtension );
			int suffixCounter = 2;
			while ( File.Exists( backupFilename ) )
			{
				backupFilename = Path.Combine( originalFilenameDirectory, originalFilenameNoExtension + filenameSuffix + "-" + suffixCounter + backupFileExtension );
				suffixCounter++;
			}
			// No overwrite: a file created between the existence check and the copy makes this
			// throw IOException. A missing original also throws.
			File.Copy( originalFilename, backupFilename, false );

			return backupFilename;
		}
	}
}
