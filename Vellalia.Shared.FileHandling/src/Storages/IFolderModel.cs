/*
 * A folder entry with a link to its parent. ReadItemsAsync, given hidden and system flags, fills
 * the Items list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Properties;

namespace Vellalia.Shared.FileHandling.Storages {
    public interface IFolderModel : IDirectoryItemModel {

        IFolderModel Parent { get; }

        IReadOnlyList<IDirectoryItemModel> Items { get; }

        Task ReadItemsAsync(bool showHidden, bool showSystem);

    }
}
