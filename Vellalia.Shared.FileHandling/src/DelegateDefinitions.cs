/*
 * Named delegate types for storage removal, boolean and string queries, and closing a dialog with
 * a result.
 */
using Vellalia.Shared.FileHandling.Storages;

namespace Vellalia.Shared.FileHandling
{
    public delegate bool RemoveStorageDelegate(string storageRootPath);

    public delegate bool GetBooleanDelegate();

    public delegate string GetStringDelegate();

    public delegate void CloseDelegate(CloseDialogResult dialogResult);

}
