/*
 * Represents one Dropbox folder and fills its item list on demand by listing the folder through
 * the shared client. Each child folder gets this folder as its parent and shares the client and
 * image handler, so a whole tree is browsed through one client. Null metadata marks the root,
 * whose path is the empty string that Dropbox uses for the top level. A flag makes a
 * ReadItemsAsync call that overlaps a running one return at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Exceptions;
using log4net;
using Dropbox.Api;
using Dropbox.Api.Files;

namespace Vellalia.Shared.FileHandling.Storages.Dropbox
{
    internal class FolderDropboxModel : IFolderModel
    {
        private readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger("FolderDropboxModel"));
        private readonly DropboxClient m_Client;
        private readonly ImageHandler m_ImageHandler;
        private readonly List<IDirectoryItemModel> m_Items;
        /// <summary>
        /// Set for the whole read. A second call made while the first is awaiting returns
        /// immediately without waiting, so its caller sees Items as they are at that moment.
        /// </summary>
        private bool m_ReadingItems;

        public FolderDropboxModel(DropboxClient client, Metadata folderData, IFolderModel parent, ImageHandler imageHandler)
        {
            m_Client = client;
            m_ImageHandler = imageHandler;
            Image = m_ImageHandler.FolderImage;
            // Folders carry no date or size: the time is MinValue and the size is null.
            LastModified = DateTime.MinValue;
            Size = null;
            Parent = parent;
            m_Items = new List<IDirectoryItemModel>();
            if (folderData == null)
            {
                // Root folder: the path is empty and Name is left unset for the caller. The
                // storage model sets it to the display title.
                Path = string.Empty;
                return;
            }
            Name = folderData.Name;
            Path = folderData.PathDisplay;
        }

        public string Name { get; set; }
        public string Path { get; }
        public Bitmap Image { get; }
        public DateTime? LastModified { get; }
        public long? Size { get; }
        public IFolderModel Parent { get; }
        public IReadOnlyList<IDirectoryItemModel> Items
        {
            get => m_Items;
        }
        public async Task ReadItemsAsync(bool showHidden, bool showSystem)
        {
            if (m_ReadingItems)
            {
                return;
            }
            try
            {
                m_ReadingItems = true;
                ListFolderResult result;
                try
                {
                    result = await m_Client.Files.ListFolderAsync(Path);
                }
                catch (DropboxException e)
                {
                    m_Log.Value.Error($"Failed to get the folder content: {e.Message.Trim()}");
                    // Dropbox errors are logged and rethrown as a storage exception. Items keep
                    // their old contents because the list is cleared only after a successful call.
                    throw new GenericStorageException(StorageType.Dropbox, e.Message, e);
                }
                m_Items.Clear();
                if (result.Entries != null)
                {
                    foreach (var item in result.Entries)
                    {
                        if (item.IsFolder)
                        {
                            // Each subfolder starts with an empty item list until its own
                            // ReadItemsAsync is called.
                            m_Items.Add(new FolderDropboxModel(m_Client, item, this, m_ImageHandler));
                        }
                        else
                        {
                            // The whole file name is passed to the image lookup as the extension
                            // argument.
                            string fileExtension = item.Name;
                            // If there is no image handler, the file gets a null image instead of
                            // failing.
                            m_Items.Add(new FileDropboxModel(item, m_ImageHandler?.GetFileImage(fileExtension, false)));
                        }
                    }
                }
            }
            finally
            {
                // Cleared in finally, so a failed listing does not block later reads.
                m_ReadingItems = false;
            }
        }
        public bool Equals(IDirectoryItemModel other)
        {
            // Folders compare by name, ignoring case.
            return other is FolderDropboxModel model && string.Equals(Name, model.Name, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
