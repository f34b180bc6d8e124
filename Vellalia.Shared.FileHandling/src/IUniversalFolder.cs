/*
 * A storage folder that lists its files and subfolders, with each list offered both asynchronously
 * and as a blocking call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Vellalia.Shared.FileHandling {
    public interface IUniversalFolder : IUniversalItem {

        string FolderNameWithoutPath { get; }

        Task<IEnumerable<IUniversalFile>> GetFilesAsync();

        IEnumerable<IUniversalFile> GetFiles();

        Task<IEnumerable<IUniversalFolder>> GetSubfoldersAsync();

        IEnumerable<IUniversalFolder> GetSubfolders();

    }
}
