/*
 * Enumerations for storage kind, dialog purpose, busy state, dialog mode, close outcome and item
 * lookup outcome.
 */
namespace Vellalia.Shared.FileHandling {

    public enum StorageType {
        Local,
        SharePointOneDrive,
        Dropbox,
        GoogleDrive
    }

    /// <summary>
    /// Save and Open start at 1, so default(DialogType), which is 0, matches neither.
    /// </summary>
    public enum DialogType {
        Save = 1,
        Open = 2
    }

    public enum State {
        Available,
        Busy,
        WorkingInBackground
    }

    public enum FileDialogMode {
        AddStorageAccount,
        ShowFileList
    }

    public enum CloseDialogResult {
        Ok,
        Cancel
    }

    public enum UniversalItemSearchResult {
        NotFound,
        FoundByPath,
        FoundById
    }
}
