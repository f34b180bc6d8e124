/*
 * A flat, borderless button that shows a storage provider's icon to the left of its display name.
 * Clicking it passes that provider to the callback given at construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalia.Shared.FileHandling.Storages;

namespace Vellalia.Shared.FileHandling.UI.WinForms.Dialogs
{
    /// <summary>
    /// Tile of the "add storage" page: the provider's icon and name; a click adds a storage of
    /// that provider.
    /// </summary>
    internal class StorageProviderTile : Button
    {
        private readonly IStorageProvider m_Provider;
        private readonly Action<IStorageProvider> m_AddStorage;

        public StorageProviderTile(IStorageProvider provider, Action<IStorageProvider> addStorage)
        {
            m_Provider = provider;
            m_AddStorage = addStorage;
            Image = provider.StorageProviderIcon;
            Text = provider.DisplayName;
            ImageAlign = ContentAlignment.MiddleLeft;
            TextAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
            // The tile is 16 pixels taller than the icon, e.g. 48 for a 32-pixel icon. The
            // provider and its icon must not be null, because both are dereferenced here.
            Height = provider.StorageProviderIcon.Height + 16;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
        }

        protected override void OnClick(EventArgs e)
        {
            // Click handlers attached to the button run before the add-storage callback.
            base.OnClick(e);
            m_AddStorage(m_Provider);
        }
    }
}
