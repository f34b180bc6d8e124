/*
 * Covers project databases as the workbench runs them. A new database gets its file name from the
 * user interface's FileName. DatabaseAccessHelper closes every store it is given. The Open command
 * registered for the fdb suffix, run on two files in turn with forceCloseDatabase true, ends with
 * only the second file's store open. Before any command runs, each test creates and removes stores
 * so the database files exist, and it removes the remaining stores at the end.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Persistence.Internal;
using Ixvivex.Persistence.UI;
using Ixvivex.UI.Workbench;
using Xunit;

namespace Ixvivex.Persistence.Tests
{
    /// <summary>
    /// Project databases from the workbench: a new database named in the save dialog, the close of
    /// the open databases and File > Open... on a database file.
    /// </summary>
    public class ProjectDatabaseCommandTests
    {
        [Fact]
        public void NewDatabaseCreatesTheFileNamedInTheSaveDialog()
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.fdb");
            using (Platform platform = TestPlatform.StartWithoutStores())
            {
                // Execute gets null instead of a file, so the file name has to come from the user
                // interface's FileName.
                IExecutionResult result = new NewDatabaseCommand(platform, new RecordingUserInterface { FileName = file }).Execute(null);

                Assert.True(result.Succeeded, result.Message + result.Details);
                INHibernateStore store = Assert.Single(platform.Resolve<IPersistenceService>().Stores);
                Assert.Equal(file, store.FileName);
                platform.Resolve<IPersistenceService>().RemoveStore(store);
            }
        }

        [Fact]
        public void ClosingTheOpenDatabasesRunsTheCloseStoreCommandForEach()
        {
            string folder = TestPlatform.CreateTempFolder();
            using (Platform platform = TestPlatform.StartWithoutStores())
            {
                IPersistenceService service = platform.Resolve<IPersistenceService>();
                // Both stores stay open, so the helper has two to close.
                INHibernateStore[] stores = { TestPlatform.CreateStore(platform, Path.Combine(folder, "a.fdb")), TestPlatform.CreateStore(platform, Path.Combine(folder, "b.fdb")) };

                new DatabaseAccessHelper(service, new RecordingUserInterface().DialogFactory, platform.Resolve<ICommandService>())
                    .CloseExistingDatabases(NewDatabaseCommand.Arguments(null), stores);

                Assert.Empty(service.Stores);
                // Only the first file is probed, to check that closing released its lock.
                Assert.False(Task.Run(() => new LockFileHelper().IsFileLocked(stores[0].FileName)).Result);
            }
        }

        [Fact]
        public void OpenRunsTheCommandOfTheDatabaseSuffixWithTheChosenFileAndClosesTheOpenDatabase()
        {
            string folder = TestPlatform.CreateTempFolder();
            string[] files = { Path.Combine(folder, "a.fdb"), Path.Combine(folder, "b.fdb") };
            // Unlike the other tests, the platform also loads Ixvivex.UI and Ixvivex.UI.Internal,
            // and the fileSuffixes configuration fetched below has an ixvivex.ui id.
            using (Platform platform = TestPlatform.StartWithoutStores("Ixvivex.UI", "Ixvivex.UI.Internal"))
            {
                IPersistenceService service = platform.Resolve<IPersistenceService>();
                foreach (string file in files)
                {
                    // Creating and removing each store leaves both database files on disk and no
                    // store open.
                    service.RemoveStore(TestPlatform.CreateStore(platform, file));
                }

                // As File > Open... runs it: the command of the file's suffix, given the file as "fileName"
                // (and the answer to the close question for the database opened first).
                FileSuffixConfiguration suffix = new ConfigurationSupplier<FileSuffixConfiguration>(platform.Resolve<IExtensionRegistry>())
                    .Fetch("ixvivex.ui.workbench.fileSuffixes").Values.Single(configuration => configuration.Suffix == "fdb");
                // The first pass opens a.fdb; the second must close it because of
                // forceCloseDatabase and then open b.fdb.
                foreach (string file in files)
                {
                    IStatus status = platform.Resolve<ICommandService>().GetCommand(suffix.OpenCommandId).Execute(
                        CommandExecutionArguments.CreateWithMultipleParameterArguments(null, new IParameter[] { new Parameter("fileName", file), new Parameter("forceCloseDatabase", true) }));
                    Assert.True(status.Succeeded, status.Message);
                }

                // Only the store of the file opened last is expected to remain.
                INHibernateStore store = Assert.Single(service.Stores);
                Assert.Equal(files[1], store.FileName);
                service.RemoveStore(store);
            }
        }
    }
}
