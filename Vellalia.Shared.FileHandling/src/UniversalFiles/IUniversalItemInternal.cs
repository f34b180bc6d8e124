/*
 * Internal item operations: converting to a file or folder, checking existence and getting its
 * directory.
 */
using System.Threading.Tasks;

namespace Vellalia.Shared.FileHandling.UniversalFiles {
    internal interface IUniversalItemInternal {

        Task<IUniversalFile> AsFile();

        Task<IUniversalFolder> AsFolder();

        Task<bool> Exists();

        Task<IUniversalFolder> GetDirectoryAsync();

    }


}
