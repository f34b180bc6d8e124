/*
 * Drives GenericFileDialog and its Windows Forms view against a temporary tree: a root folder
 * holding the folder "sub" and c.txt, with a.txt and b.csv inside "sub". Each test posts its body
 * through RunOnUiThread to one shared STA thread that runs a message loop, then waits up to 60
 * seconds for it to finish. TestFileDialog exposes the view model and the view. Its
 * ShowDialogAsync runs a scripted interaction once the form is shown and cancels any dialog the
 * script leaves open. Most tests first call InitializeStoragesAsync with a storage configuration,
 * optionally with a start folder, and then inspect the items the view model lists.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Vellalia.Shared.FileHandling;
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Storages;
using Vellalia.Shared.FileHandling.UI.WinForms;
using Xunit;

namespace Vellalia.Shared.FileHandling.Tests
{
    /// <summary>
    /// The generic file dialog with its Windows Forms view, run on a UI thread of its own.
    /// </summary>
    public class GenericFileDialogTests : IDisposable
    {
        /// <summary>
        /// Two entries, so at index 0 only *.txt is listed. The open test sets FilterIndex to 1 and
        /// then sees b.csv as well, which shows that index 1 selects "All files" here.
        /// </summary>
        private const string TextFilter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own GUID-named tree, and
        /// Dispose deletes it afterwards.
        /// </summary>
        private readonly string m_Root = Path.Combine(Path.GetTempPath(), "FileHandlingTests", Guid.NewGuid().ToString("N"));
        private readonly string m_Sub;

        /// <summary>
        /// Each file holds a single character, so its size shows as 1 byte. The grid check below
        /// relies on this.
        /// </summary>
        public GenericFileDialogTests()
        {
            m_Sub = Path.Combine(m_Root, "sub");
            Directory.CreateDirectory(m_Sub);
            File.WriteAllText(Path.Combine(m_Root, "c.txt"), "c");
            File.WriteAllText(Path.Combine(m_Sub, "a.txt"), "a");
            File.WriteAllText(Path.Combine(m_Sub, "b.csv"), "b");
        }

        public void Dispose()
        {
            Directory.Delete(m_Root, true);
        }

        [Fact]
        public void LocalStorage_BrowseFilterOpenAndSave()
        {
            RunOnUiThread(async () =>
            {
                string[] rootItems = null, subItems = null, subItemsAllFiles = null;
                object[] subSizes = null;
                string chosenName = null, shownName = null;
                bool parentEnabled = false;
                using (var dialog = new TestFileDialog(DialogType.Open))
                {
                    dialog.Filter = TextFilter;
                    // InitializeStoragesAsync returns true once the storage's folder has been
                    // opened.
                    Assert.True(await dialog.InitializeStoragesAsync(LocalConfiguration(m_Root)));
                    bool opened = await dialog.ShowDialogAsync(async viewModel =>
                    {
                        rootItems = ItemNames(viewModel);
                        // Running the directory item command on a folder item opens that folder.
                        await viewModel.ExecuteDirectoryItemCommand.ExecuteAsync(viewModel.FilteredDirectoryItemModels.Single(item => item.Name == "sub"));
                        subItems = ItemNames(viewModel);
                        // Find searches child controls recursively. Single() fails the test if the
                        // name is missing or appears more than once.
                        var grid = (DataGridView)dialog.DialogView.Controls.Find("dataGridViewCurrentFolder", true).Single();
                        // Column 2 holds the size. With the text filter only a.txt is listed in
                        // "sub", so there is one row, and its value is the long 1.
                        subSizes = grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[2].Value).ToArray();
                        // Selecting the row fills FileName in the view model and the file name
                        // text box; both are checked against "a.txt" below.
                        grid.Rows[0].Selected = true;
                        chosenName = viewModel.FileName;
                        shownName = dialog.DialogView.Controls.Find("textBoxFileName", true).Single().Text;
                        parentEnabled = dialog.DialogView.Controls.Find("buttonToParent", true).Single().Enabled;
                        // Switching to "All files" brings b.csv into the list. The listing order
                        // is not checked, so the assertion sorts the names.
                        viewModel.FilterIndex = 1;
                        subItemsAllFiles = ItemNames(viewModel);
                        // Running the command on a file item picks that file and closes the dialog
                        // with success, which is why opened is true; otherwise ShowDialogAsync
                        // would cancel the dialog.
                        await viewModel.ExecuteDirectoryItemCommand.ExecuteAsync(viewModel.FilteredDirectoryItemModels.Single(item => item.Name == "a.txt"));
                    });

                    Assert.True(opened);
                    Assert.Equal(new[] { "sub", "c.txt" }, rootItems);
                    Assert.Equal(new[] { "a.txt" }, subItems);
                    Assert.Equal(new object[] { 1L }, subSizes);
                    Assert.Equal("a.txt", chosenName);
                    Assert.Equal("a.txt", shownName);
                    Assert.True(parentEnabled);
                    Assert.Equal(new[] { "a.txt", "b.csv" }, subItemsAllFiles.OrderBy(name => name));
                    // For a local storage the chosen file's FullPath is the real path on disk.
                    Assert.Equal(Path.Combine(m_Sub, "a.txt"), (await dialog.GetUniversalFileAsync()).FullPath);
                }

                using (var dialog = new TestFileDialog(DialogType.Save))
                {
                    dialog.Filter = TextFilter;
                    // The second argument opens the dialog at "sub" instead of the storage root.
                    Assert.True(await dialog.InitializeStoragesAsync(LocalConfiguration(m_Root), m_Sub));
                    bool saved = await dialog.ShowDialogAsync(async viewModel =>
                    {
                        // Yielding first returns to the message loop, so Close is not called from
                        // inside the Shown event handler.
                        await Task.Yield();
                        // The name is given without an extension. The dialog adds ".txt" from the
                        // selected filter, as the check on new.txt shows.
                        viewModel.FileName = "new";
                        dialog.DialogView.Close(CloseDialogResult.Ok);
                    });

                    Assert.True(saved);
                    var file = await dialog.GetUniversalFileAsync();
                    // For a local file, ResourceUrl is a path that File can write to directly.
                    File.WriteAllText(file.ResourceUrl, "saved");
                    Assert.Equal("saved", File.ReadAllText(Path.Combine(m_Sub, "new.txt")));
                }
            });
        }

        [Fact]
        public void StorageConfiguration_SavedAsJsonAndRestored()
        {
            RunOnUiThread(async () =>
            {
                string json;
                using (var dialog = new TestFileDialog(DialogType.Open))
                {
                    await dialog.InitializeStoragesAsync(LocalConfiguration(m_Root));
                    var viewModel = dialog.Model;
                    await viewModel.ExecuteDirectoryItemCommand.ExecuteAsync(viewModel.FilteredDirectoryItemModels.Single(item => item.Name == "sub"));
                    // The serialized configuration is taken after moving into "sub", so it records
                    // that folder as the current one.
                    json = JsonConvert.SerializeObject(dialog.GetStorageConfigurations());
                }

                // The storage type is written as the name "Local" rather than as a number.
                Assert.Contains("\"StorageType\":\"Local\"", json);
                using (var dialog = new TestFileDialog(DialogType.Open))
                {
                    // Restoring from the JSON reopens "sub" directly and lists its files.
                    await dialog.InitializeStoragesAsync(JsonConvert.DeserializeObject<FileHandlingStoragesConfiguration>(json));
                    Assert.Equal(m_Sub, dialog.Model.SelectedStorage.StorageModel.CurrentFolder.Path);
                    Assert.Equal(new[] { "a.txt", "b.csv" }, ItemNames(dialog.Model).OrderBy(name => name));
                }
            });
        }

        [Fact]
        public void LocalStorage_SavedFolderDeleted_OpensTheRoot()
        {
            RunOnUiThread(async () =>
            {
                using (var dialog = new TestFileDialog(DialogType.Open))
                {
                    // The configured current folder was never created. The trailing 0 selects the
                    // first configured storage, as the cloud test shows by selecting Dropbox.
                    var configuration = new FileHandlingStoragesConfiguration(new[]
                    {
                        new StorageConfiguration(StorageType.Local, StorageSubType.Local, string.Empty, string.Empty, m_Root, Path.Combine(m_Root, "deleted"))
                    }, 0);
                    Assert.True(await dialog.InitializeStoragesAsync(configuration));
                    // Because the saved folder is missing, the dialog falls back to the storage's
                    // root folder.
                    Assert.Equal(m_Root, dialog.Model.SelectedStorage.StorageModel.CurrentFolder.Path);
                    Assert.Equal(new[] { "sub", "c.txt" }, ItemNames(dialog.Model));
                }
            });
        }

        [Fact]
        public void LocalStorage_OpeningAMissingFolder_ReportsFailure()
        {
            RunOnUiThread(async () =>
            {
                using (var dialog = new TestFileDialog(DialogType.Open))
                {
                    // Unlike a missing saved folder, a missing start folder passed explicitly
                    // makes initialization return false.
                    Assert.False(await dialog.InitializeStoragesAsync(LocalConfiguration(m_Root), Path.Combine(m_Root, "missing")));
                }
            });
        }

        [Fact]
        public void CloudStorages_SelectableButNotSignedIn()
        {
            RunOnUiThread(async () =>
            {
                using (var dialog = new TestFileDialog(DialogType.Open))
                {
                    // Both cloud entries carry account details but no sign-in, so neither can be
                    // active.
                    var configuration = new FileHandlingStoragesConfiguration(new[]
                    {
                        new StorageConfiguration(StorageType.Dropbox, StorageSubType.Dropbox, "dbid:1", "user@example.org", string.Empty, string.Empty),
                        new StorageConfiguration(StorageType.GoogleDrive, StorageSubType.GoogleDrive, "User", "user@example.org", string.Empty, string.Empty)
                    }, 0);
                    await dialog.InitializeStoragesAsync(configuration);
                    var viewModel = dialog.Model;

                    // The Local provider is offered even though the configuration lists only cloud
                    // storages, while the Storages list holds just the two configured ones.
                    Assert.Equal(new[] { StorageType.Local, StorageType.Dropbox, StorageType.GoogleDrive },
                        viewModel.StorageProviders.Select(provider => provider.StorageType).ToArray());
                    Assert.Equal(new[] { "Dropbox (signed out)", "Google Drive (signed out)" },
                        viewModel.Storages.Select(storage => storage.DisplayTitle).ToArray());
                    Assert.Equal(StorageType.Dropbox, viewModel.SelectedStorage.StorageModel.StorageType);
                    Assert.False(viewModel.SelectedStorageIsActive);
                    // With an inactive storage selected, the dialog shows the add-account content
                    // instead of a folder listing.
                    Assert.Equal(FileDialogMode.AddStorageAccount, viewModel.CurrentContent);

#pragma warning disable CS0612
                    // CS0612 is the compiler warning for using a member marked [Obsolete]. The
                    // test expects this call with a bare token string to throw
                    // ProvideStorageConfigurationException.
                    await Assert.ThrowsAsync<ProvideStorageConfigurationException>(() =>
                        viewModel.StorageProviders.Single(provider => provider.StorageType == StorageType.Dropbox).ProvideStoragesAsync("access-token"));
#pragma warning restore CS0612
                }
            });
        }

        /// <summary>
        /// No browser exists here, so the cloud tiles' sign-ins end as a failed sign-in the view
        /// shows, and the redirect port is free again.
        /// </summary>
        [Fact]
        public void CloudSignIn_WithoutBrowser_FailsAndFreesThePort()
        {
            RunOnUiThread(async () =>
            {
                using (var dialog = new TestFileDialog(DialogType.Open))
                {
                    var viewModel = dialog.Model;
                    foreach (var provider in viewModel.StorageProviders.Where(provider => provider.StorageType != StorageType.Local))
                    {
                        // Each cloud provider's add command has to fail with
                        // AuthenticationFailedException.
                        await Assert.ThrowsAsync<AuthenticationFailedException>(() => viewModel.AddStoragesCommand.ExecuteAsync(provider));
                        // TcpListener.Start throws a SocketException if the port is still bound.
                        // Starting and stopping a listener after each failed sign-in therefore
                        // shows that the port was released.
                        var port = new TcpListener(IPAddress.Loopback, 65111);
                        port.Start();
                        port.Stop();
                    }
                }
            });
        }

        private static FileHandlingStoragesConfiguration LocalConfiguration(string folder)
        {
            // A configuration with one local storage rooted at the folder; index 0 selects it.
            return new FileHandlingStoragesConfiguration(new[] { new StorageConfiguration(folder) }, 0);
        }

        private static string[] ItemNames(FileHandlingViewModel viewModel)
        {
            // Names come back in the order the view model lists them. The root listing expects the
            // folder "sub" before c.txt.
            return viewModel.FilteredDirectoryItemModels.Select(item => item.Name).ToArray();
        }

        /// <summary>
        /// Runs the body on the UI thread and rethrows its failure.
        /// </summary>
        private static void RunOnUiThread(Func<Task> body)
        {
            // The completion source carries the body's success or exception from the UI thread
            // back to the test thread.
            var done = new TaskCompletionSource<bool>();
            // Post queues the body on the UI thread's message loop. Because the lambda catches
            // every exception, a failure reaches the test as the task's exception, which Wait
            // rethrows wrapped in an AggregateException.
            UiContext.Value.Post(async state =>
            {
                try
                {
                    await body();
                    done.SetResult(true);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            // The timeout turns a dialog that never closes into a failed test instead of a test
            // run that hangs.
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(60)), "The test did not end.");
        }

        /// <summary>
        /// One STA thread with a Windows Forms message loop for all tests: Mono's
        /// WindowsFormsSynchronizationContext serves only the first thread that made one.
        /// </summary>
        private static readonly Lazy<SynchronizationContext> UiContext = new Lazy<SynchronizationContext>(() =>
        {
            // The context is created on the new thread. Waiting on ready guarantees it has been
            // assigned before the Lazy returns it.
            SynchronizationContext context = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                ready.Set();
                // Application.Run with no form keeps the message loop running for the whole life
                // of the thread. Because it is a background thread, it does not keep the test
                // process alive.
                Application.Run();
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment, and the apartment state has to be
            // set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return context;
        });

        /// <summary>
        /// The dialog as a host builds it, with access to its view model for the test.
        /// </summary>
        private class TestFileDialog : GenericFileDialog
        {
            public TestFileDialog(DialogType dialogType) : base(dialogType)
            {
                Initialize();
            }

            public FileHandlingViewModel Model => ViewModel;

            public GenericFileDialogView DialogView => (GenericFileDialogView)View;

            /// <summary>
            /// Shows the dialog and, once shown, runs the interaction, which has to close it; a
            /// dialog still open afterwards is cancelled.
            /// </summary>
            public async Task<bool> ShowDialogAsync(Func<FileHandlingViewModel, Task> interaction)
            {
                Exception failure = null;
                // The handler must be attached before ShowDialog. ShowDialog blocks in its modal
                // loop, and the interaction runs inside that loop once the form appears.
                DialogView.Shown += async (sender, args) =>
                {
                    try
                    {
                        await interaction(ViewModel);
                    }
                    catch (Exception e)
                    {
                        // The failure is stored rather than thrown, because an exception escaping
                        // an async event handler would not reach this method.
                        failure = e;
                    }
                    finally
                    {
                        // The short delay lets a close requested by the interaction take effect
                        // before Visible is checked. A dialog still open is cancelled so
                        // ShowDialog returns and the test does not block.
                        await Task.Delay(100);
                        if (DialogView.Visible)
                        {
                            DialogView.Close(CloseDialogResult.Cancel);
                        }
                    }
                };
                await Task.Yield();
                bool result = ShowDialog();
                if (failure != null)
                {
                    // ExceptionDispatchInfo rethrows the interaction's exception with its original
                    // stack trace after the modal loop has ended.
                    ExceptionDispatchInfo.Capture(failure).Throw();
                }

                return result;
            }

            protected override IFileDialogView CreateView()
            {
                return new GenericFileDialogView(() => null);
            }
        }
    }
}
