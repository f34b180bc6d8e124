namespace Vellalia.Shared.FileHandling
{
    internal static class Constants
    {
        /// <summary>
        /// Separator of the cloud storages' item paths.
        /// </summary>
        public const char PathSeparator = '/';

        /// <summary>
        /// Separator of the folder names in a displayed folder path.
        /// </summary>
        public const string DisplayFolderPathSeparator = " > ";
    }
}
