/*
 * Tests a store's lifecycle against a SQLite file in a new temporary folder, plus one standalone
 * message bus. Each store test starts the platform with no stores open, opens its own store
 * through TestPlatform.CreateStore and removes it through the persistence service before the
 * platform is disposed. The removal unlocks the file for the next step, and the test then checks
 * it. The schema-version test mixes store calls with InsertSchemaVersion, which writes a row
 * straight into the file with ADO.NET. It can do so only after the first store has created the
 * schema and been removed. The message-bus test needs no platform and no file.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Persistence.Internal;
using Ixvivex.Persistence.Internal.Database.Sqlite;
using Xunit;

namespace Ixvivex.Persistence.Tests
{
    /// <summary>
    /// Closing a store, store backups, the schema-version table, the delete manager with
    /// its delete rules, and the message bus events.
    /// </summary>
    public class StoreTests
    {
        [Fact]
        public void ClosingAStoreUnlocksAndForgetsItAndTheMessageBusTellsOfOpeningAndClosing()
        {
            // A new temporary folder per test means the database file does not exist until the
            // store creates it.
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.db");
            var events = new List<DomainModelStoreEventType>();
            using (Platform platform = TestPlatform.StartWithoutStores())
            {
                IPersistenceService service = platform.Resolve<IPersistenceService>();
                // Subscribed before the store is created so that both the Opened and the Closed
                // event are captured.
                platform.Resolve<IDomainModelService>().MessageBus.DomainModelStoreChanged += (sender, e) => events.Add(e.EventType);

                // The store is created and removed at once, so the only events expected are one
                // open and one close.
                service.RemoveStore(TestPlatform.CreateStore(platform, file));

                Assert.Empty(service.Stores);
                // The events are joined in the order they arrived; a missing, repeated or
                // reordered event changes the string and fails the assertion.
                Assert.Equal("Opened Closed", string.Join(" ", events));
                // The lock check runs as a separate task whose result is read synchronously; false
                // means removing the store released the file.
                Assert.False(Task.Run(() => new LockFileHelper().IsFileLocked(file)).Result);
            }

            // Start, unlike StartWithoutStores, closes nothing, so an empty Stores here shows the
            // new platform did not bring the removed store back.
            using (Platform platform = TestPlatform.Start())
            {
                Assert.Empty(platform.Resolve<IPersistenceService>().Stores);
            }
        }

        [Fact]
        public void SchemaVersionIsWrittenAfterABackupAndReadWhenTheStoreOpens()
        {
            string folder = TestPlatform.CreateTempFolder();
            string file = Path.Combine(folder, "plant.db");
            using (Platform platform = TestPlatform.StartWithoutStores())
            {
                IPersistenceService service = platform.Resolve<IPersistenceService>();
                // Creating and removing the store leaves a file with the schema tables in place,
                // including DATABASESCHEMAVERSION, before the direct insert below.
                service.RemoveStore(TestPlatform.CreateStore(platform, file));
                // Version 1.2.3 for component "Plant", read back below as the string "1.2.3".
                InsertSchemaVersion(file, "Plant", 1, 2, 3);

                // This store is not opened through TestPlatform.CreateStore. It is built as a
                // transient and configured by hand with the SQLite provider and the file's
                // connection string, and the using block disposes it.
                var configuration = new NHibernateStoreConfiguration("unlisted") { StoreProvider = "ixvivex.persistence.database.sqliteStore", ConnectionString = SqliteStore.GetConnectionString(file) };
                using (INHibernateStore updating = platform.Resolve<IObjectBuilderService>().BuildTransient<INHibernateStore>(typeof(SqliteStore)))
                {
                    updating.Configure(configuration);
                    // Changes the component name and backs up the file first, using the "before"
                    // suffix and the "backups" folder.
                    updating.ChangeDatabaseInfo("Renamed", new CreateStoreBackupStrategy("before", "backups"));
                }

                // The backup name comes from the database file name without its extension plus
                // "-before": plant.db becomes backups/plant-before.backup beside the database.
                Assert.True(File.Exists(Path.Combine(folder, "backups", "plant-before.backup")));
                INHibernateStore store = TestPlatform.CreateStore(platform, file);
                // Reopening reads back the component written by the change together with the
                // version inserted earlier.
                IDatabaseInfo info = store.GetOriginalDatabaseInfo();
                Assert.Equal("Renamed", info.Component);
                Assert.Equal("1.2.3", info.SchemaVersion.ToString());
                // On this store a further ChangeDatabaseInfo throws InvalidOperationException, and
                // the test expects that.
                Assert.Throws<InvalidOperationException>(() => store.ChangeDatabaseInfo("Again", new CreateStoreBackupStrategy("again", "backups")));
                // Removing the store closes it before the platform is disposed.
                service.RemoveStore(store);
            }
        }

        [Fact]
        public void DeleteManagerKeepsReferencedAndRuleProtectedMaterialsAndMarksTheOthersDeleted()
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.db");
            using (Platform platform = TestPlatform.StartWithoutStores())
            {
                INHibernateStore store = TestPlatform.CreateStore(platform, file);
                var deleted = new List<object>();
                // The store's own message bus reports deletions; the list collects the items it
                // reports.
                store.MessageBus.ItemDeleted += (sender, e) => deleted.Add(e.Item);
                var steel = new Material { Name = "steel" };
                var locked = new Material { Name = "locked" };
                var scrap = new Material { Name = "scrap" };
                // casting refers to steel, so steel has a referrer that blocks its deletion.
                var casting = new Process { Name = "casting", Material = steel };
                // All four instances are saved in one conversation; SaveInstance returns the
                // conversation, which lets the calls chain.
                store.ExecuteInNewConversation(c => c.SaveInstance(steel).SaveInstance(locked).SaveInstance(scrap).SaveInstance(casting), "create");

                store.ExecuteInNewConversation(c =>
                                                   {
                                                       var conversation = (INHibernateConversation)c;
                                                       Iesi.Collections.ISet broken;
                                                       // steel is refused because of its referrer; the out
                                                       // set receives the instances that would be broken.
                                                       Assert.False(conversation.CanDelete(steel, out broken));
                                                       Assert.True(broken.Contains(casting));
                                                       // locked has no referrer, so only
                                                       // LockedMaterialRule's check on the name can refuse
                                                       // it.
                                                       Assert.False(conversation.CanDelete(locked));
                                                       // scrap has neither a referrer nor a rule against
                                                       // it, so it is deleted in this conversation.
                                                       Assert.True(c.TryDeleteInstance(scrap, out broken));
                                                   }, "delete");

                // The instance itself is marked deleted, and the query below returns 2 of the 3
                // saved materials: steel and locked, without scrap.
                Assert.True(scrap.Deleted);
                // Assert.Single fails unless exactly one ItemDeleted event was raised, and returns
                // its item for the identity check.
                Assert.Same(scrap, Assert.Single(deleted));
                store.ExecuteInNewConversation(c => Assert.Equal(2, c.Query<Material>("from Material").Count), "query");
                platform.Resolve<IPersistenceService>().RemoveStore(store);
            }
        }

        [Fact]
        public void DeleteManagerFindsTheReferrersOfASavedMaterialCheckedTogetherWithANewOne()
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.db");
            using (Platform platform = TestPlatform.StartWithoutStores())
            {
                INHibernateStore store = TestPlatform.CreateStore(platform, file);
                var steel = new Material { Name = "steel" };
                var casting = new Process { Name = "casting", Material = steel };
                store.ExecuteInNewConversation(c => c.SaveInstance(steel).SaveInstance(casting), "create");

                store.ExecuteInNewConversation(c =>
                                                   {
                                                       Iesi.Collections.ISet broken;
                                                       // One call checks a set holding the saved steel and
                                                       // an unsaved copper; the saved member's referrer
                                                       // must still be found.
                                                       Assert.False(((INHibernateConversation)c).CanDelete(new Iesi.Collections.HashedSet { steel, new Material { Name = "copper" } }, out broken));
                                                       Assert.True(broken.Contains(casting));
                                                   }, "check");
                platform.Resolve<IPersistenceService>().RemoveStore(store);
            }
        }

        [Fact]
        public void MessageBusRaisesEventsAgainAfterAResumeWhoseQueuedEventHandlerThrew()
        {
            // A bare bus, with no platform or store behind it.
            var bus = new MessageBus();
            var steel = new Material { Name = "steel" };
            var iron = new Material { Name = "iron" };
            var created = new List<object>();
            // Each item is recorded before the handler can throw, so the list shows every call
            // that reached the handler, including the failing one.
            bus.ItemCreated += (sender, e) =>
                                   {
                                       created.Add(e.Item);
                                       if (e.Item == steel)
                                       {
                                           throw new InvalidOperationException("steel");
                                       }
                                   };

            // While suspended, raised events are held back; steel's handler runs only at Resume.
            bus.Suspend(false);
            bus.RaiseItemCreated(steel);
            // Resume delivers the held steel event, and the handler's exception comes out of
            // Resume itself.
            Assert.Throws<InvalidOperationException>(() => bus.Resume(true));
            // Raised after the failed resume; it reaches the handler directly, so the bus is no
            // longer suspended.
            bus.RaiseItemCreated(iron);

            // Each item was delivered exactly once, in the order raised.
            Assert.Equal(new object[] { steel, iron }, created);
        }

        /// <summary>
        /// Writes one version row straight into the file through System.Data.SQLite, using the same
        /// connection string as SqliteStore. DATABASESCHEMAVERSION must already exist.
        /// </summary>
        private static void InsertSchemaVersion(string file, string component, int major, int minor, int release)
        {
            using (var connection = new SQLiteConnection(SqliteStore.GetConnectionString(file)))
            using (var command = new SQLiteCommand("insert into DATABASESCHEMAVERSION (component, majorversion, minorversion, releaseversion) values (@component, @major, @minor, @release)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("component", component));
                command.Parameters.Add(new SQLiteParameter("major", major));
                command.Parameters.Add(new SQLiteParameter("minor", minor));
                command.Parameters.Add(new SQLiteParameter("release", release));
                // The connection opens only after the command and parameters are built, and the
                // using blocks dispose the command before the connection.
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
