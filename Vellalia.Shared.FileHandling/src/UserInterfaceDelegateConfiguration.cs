/*
 * Bundles the callbacks the view supplies, so the view model can ask for confirmation, let the
 * user choose a folder or local file, and close the view without referring to the view type
 * itself.
 */
namespace Vellalia.Shared.FileHandling
{
    /// <summary>
    /// The prompts and actions of the view that the view model calls.
    /// </summary>
    public class UserInterfaceDelegateConfiguration
    {
        /// <summary>
        /// Each delegate is stored as given; null is accepted here and only matters when that
        /// delegate is invoked.
        /// </summary>
        public UserInterfaceDelegateConfiguration(RemoveStorageDelegate removeStoragePrompt, GetBooleanDelegate createPrompt,
            GetBooleanDelegate overwritePrompt, GetStringDelegate choseFolder, GetStringDelegate browseLocalFile, CloseDelegate close)
        {
            RemoveStoragePrompt = removeStoragePrompt;
            CreatePrompt = createPrompt;
            OverwritePrompt = overwritePrompt;
            ChoseFolder = choseFolder;
            BrowseLocalFile = browseLocalFile;
            Close = close;
        }

        /// <summary>
        /// All properties are read-only and set once in the constructor.
        /// </summary>
        public RemoveStorageDelegate RemoveStoragePrompt { get; }

        public GetBooleanDelegate CreatePrompt { get; }

        public GetBooleanDelegate OverwritePrompt { get; }

        public GetStringDelegate ChoseFolder { get; }

        public GetStringDelegate BrowseLocalFile { get; }

        public CloseDelegate Close { get; }
    }
}
