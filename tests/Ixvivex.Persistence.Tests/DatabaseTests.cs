/*
 * Tests database files through the persistence commands and the lock helper. A new database
 * creates the file with its MATERIAL and DATABASESCHEMAVERSION tables and registers one store, and
 * a later full platform start reopens that store. Opening a file gives a Firebird or SQLite store
 * depending on the file, validates the file and holds its lock while open. A text file with a
 * database suffix is refused with one message. Each probe of a lock uses a fresh LockFileHelper on
 * a thread-pool thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Persistence.Internal;
using Ixvivex.Persistence.Internal.Database.Firebird;
using Ixvivex.Persistence.Internal.Database.Sqlite;
using Xunit;

namespace Ixvivex.Persistence.Tests
{
    /// <summary>
    /// A new project database and opening a database file, through the database
    /// commands of the persistence UI as a product completes them.
    /// </summary>
    public class DatabaseTests
    {
        [Fact]
        public void NewDatabaseCreatesTheSqliteFileAndRemembersTheStoreWhichIsReopenedAtTheNextStart()
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.db");
            using (Platform platform = TestPlatform.StartWithoutStores())
            {
                // The target file is passed straight to Execute, so no dialog supplies it.
                IExecutionResult result = new NewDatabaseCommand(platform, new RecordingUserInterface()).Execute(file);
                Assert.True(result.Succeeded, result.Message + result.Details);

                INHibernateStore store = Assert.Single(platform.Resolve<IPersistenceService>().Stores);
                Assert.Equal(file, store.FileName);
                Assert.Contains(store.DatabaseMetadata.TableMetaInformation, table => table.TableName == "MATERIAL");
                Assert.Contains(store.DatabaseMetadata.TableMetaInformation, table => table.TableName == "DATABASESCHEMAVERSION");
            }

            // This uses Start rather than StartWithoutStores, and exactly one store for the same
            // file is expected to be reopened.
            using (Platform platform = TestPlatform.Start())
            {
                IPersistenceService service = platform.Resolve<IPersistenceService>();
                INHibernateStore store = Assert.Single(service.Stores);
                Assert.Equal(file, store.FileName);
                // Removing the store at the end releases the database file.
                service.RemoveStore(store);
            }
        }

        [Fact]
        public void OpenDatabaseFileDetectsLocksValidatesAndOpensSqliteAndFirebirdFilesAndRefusesAnotherFormat()
        {
            string folder = TestPlatform.CreateTempFolder();
            string file = Path.Combine(folder, "plant.db");
            string firebird = Path.Combine(folder, "plant.fdb");
            string text = Path.Combine(folder, "notes.db");
            File.WriteAllText(text, "not a database");
            using (Platform platform = TestPlatform.StartWithoutStores())
            {
                IPersistenceService service = platform.Resolve<IPersistenceService>();
                // Each store is created and removed at once, which leaves a database file on disk
                // and no store open.
                service.RemoveStore(TestPlatform.CreateStore(platform, file));
                service.RemoveStore(TestPlatform.CreateStore(platform, firebird, "ixvivex.persistence.database.firebirdStore", FirebirdStore.GetConnectionString(firebird)));

                // The file to open is given to the constructor; Execute only receives the
                // arguments built by NewDatabaseCommand.Arguments(null).
                IExecutionResult result = new OpenDatabaseCommand(platform, new RecordingUserInterface(), firebird).Execute(NewDatabaseCommand.Arguments(null));
                Assert.True(result.Succeeded, result.Message);
                Assert.Equal("ixvivex.persistence.database.firebirdStore", Assert.Single(service.Stores).Configuration.StoreProvider);
                // The Firebird store is closed first so that the SQLite open below leaves exactly
                // one store.
                service.RemoveStore(service.Stores.Single());

                result = new OpenDatabaseCommand(platform, new RecordingUserInterface(), file).Execute(NewDatabaseCommand.Arguments(null));
                Assert.True(result.Succeeded, result.Message);
                INHibernateStore store = Assert.Single(service.Stores);
                Assert.Equal("ixvivex.persistence.database.sqliteStore", store.Configuration.StoreProvider);
                Assert.Contains(file, RecordingValidator.ValidatedFiles);
                // The open store is expected to hold the file's lock, so a separate helper must
                // find the file locked.
                Assert.True(Task.Run(() => new LockFileHelper().IsFileLocked(file)).Result);

                var userInterface = new RecordingUserInterface();
                // notes.db has a database suffix but holds text, so the open is expected to fail
                // with one user message and leave the SQLite store in place.
                Assert.False(new OpenDatabaseCommand(platform, userInterface, text).Execute(NewDatabaseCommand.Arguments(null)).Succeeded);
                Assert.Single(userInterface.Messages);
                Assert.Same(store, Assert.Single(service.Stores));

                service.RemoveStore(store);
                // Once the store is removed, its lock on the file must be released.
                Assert.False(Task.Run(() => new LockFileHelper().IsFileLocked(file)).Result);
            }
        }

        [Fact]
        public void AFileLockedByTheHelperIsFreeAgainWhenTheHelperUnlocksItAfterProbingIt()
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.db");
            var configuration = new NHibernateStoreConfiguration("plant") { StoreProvider = "ixvivex.persistence.database.sqliteStore", ConnectionString = SqliteStore.GetConnectionString(file) };
            var helper = new LockFileHelper();
            Assert.True(helper.TryLockFile(configuration));
            // The return value is ignored; the call is there so the test covers a probe by the
            // locking helper between lock and unlock.
            helper.IsFileLocked(file);
            helper.UnLockFile(configuration);

            Assert.False(Task.Run(() => new LockFileHelper().IsFileLocked(file)).Result);
        }
    }
}
