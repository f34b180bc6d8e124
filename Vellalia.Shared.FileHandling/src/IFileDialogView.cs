/*
 * Abstracts the file dialog window: showing and closing it, yes/no prompts, folder choice,
 * exception reporting and binding a FileHandlingViewModel. It also exposes the synchronization
 * context of the window's thread.
 */
using System;
using log4net;

namespace Vellalia.Shared.FileHandling {
    public interface IFileDialogView {

        bool ShowDialog();

        void Close(CloseDialogResult dialogResult);

        bool RemoveStoragePrompt(string storageName);

        bool CreatePrompt();

        bool OverwritePrompt();

        string ChoseFolder();

        bool HandleException(Exception exception);

        void SetViewModel(FileHandlingViewModel viewModel);

        void Dispose();

        GetStringDelegate BrowseLocalFileDelegate { get; }

        System.Threading.SynchronizationContext SynchronizationContext { get; }
    }
}
