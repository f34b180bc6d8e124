namespace Ixvivex.Persistence
{
	/// <summary>
	/// 	Represents a strategy how to create backups when creating a new store file.
	/// </summary>
	public class CreateStoreBackupStrategy
	{
		/// <overloads>Initializes a new instance of the <see cref="CreateStoreBackupStrategy"/> class.</overloads>
		/// <summary>
		/// 	Initializes a new instance of the <see cref="CreateStoreBackupStrategy"/> class.
		/// </summary>
		public CreateStoreBackupStrategy(string backupFilePrefix, string backupFolderName)
		{
			BackupFilePrefix = backupFilePrefix;
			BackupFolderName = backupFolderName;
			// No setter or parameter can change this, so every instance asks for a backup.
			Backup = true;
		}

		/// <summary>
		/// Prefix and folder name are stored unchecked; null is accepted.
		/// </summary>
		public string BackupFilePrefix { get; }

		public string BackupFolderName { get; }

		/// <summary>
		/// 	Gets a value indicating wether to backup the store file or not.
		/// </summary>
		/// <value>
		/// 	<see langword = "true" /> if the store file should be copied prior to create a new store file; otherwise <see langword = "false" />.
		/// </value>
		public bool Backup { get; }
	}
}
