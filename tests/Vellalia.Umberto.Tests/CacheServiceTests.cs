/*
 * Builds an EfficiencyPlus project in a temp database and drives the cache service with the test
 * bundle's ProjectNameCacheProvider. The provider's static Calls counter shows each time the value
 * is computed anew rather than served from the cache. StoredValue reads the bytes of the CACHE
 * table and deserializes them in the provider's format, so the copy in the database can be
 * compared with what GetValue returns. The test moves through reading, renaming, undoing, deleting
 * and closing.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Vellalia.Umberto.Common.Caching;
using Vellalia.Umberto.Project;
using Xunit;

namespace Vellalia.Umberto.Tests
{
    /// <summary>
    /// The project cache service keeps a provider's value in the project's CACHE table and
    /// locally, updates it once the domain model update is over, and undoes it with that update.
    /// </summary>
    public class CacheServiceTests
    {
        [Fact]
        public void ValuesAreCachedInTheProjectDatabaseAndLocallyUpdatedAfterTheUpdateAndUndone()
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.db");
            // Calls is static and outlives earlier tests, so it is reset before anything is
            // cached; every count below starts from 0 here.
            ProjectNameCacheProvider.Calls = 0;
            using (Platform platform = TestPlatform.Start())
            {
                INHibernateStore store = TestPlatform.CreateStore(platform, file);
                store.ExecuteInNewConversation(c => store.Activator.GetInstanceBuilder<IProjectBuilder>("Vellalia.Umberto.EfficiencyPlus.ui.internal.builders.efficiencyPlusProjectBuilder").BuildProject(true), "build");
                IProject project = platform.Resolve<IProjectLifecycleSupport>().ActiveProject;
                var cache = platform.Resolve<IUmbertoCacheService>();
                var parameter = new CacheQueryParameter(project.Id, "project", "test", "projectName");

                Assert.Equal("plant (EfficiencyPlus)", cache.GetValue<string>(parameter));
                // The second read is served from the cache, so Calls stays 1.
                Assert.Equal("plant (EfficiencyPlus)", cache.GetValue<string>(parameter));
                Assert.Equal(1, ProjectNameCacheProvider.Calls);
                Assert.Equal("plant (EfficiencyPlus)", StoredValue(store));

                store.ExecuteInNewConversation(c =>
                    {
                        project.Name = "renamed";
                        cache.UpdateCachedValue<string>(parameter);
                        // While the rename conversation is still open, the provider has not been
                        // asked again.
                        Assert.Equal(1, ProjectNameCacheProvider.Calls);
                    }, "rename");
                Assert.Equal("renamed", cache.GetValue<string>(parameter));
                Assert.Equal("renamed", StoredValue(store));

                // Undoing the rename restores the name and also the cached value, both in memory
                // and in the CACHE table; by now the provider has been asked twice.
                platform.Resolve<IUndoRedoManager>().Undo();
                Assert.Equal("plant (EfficiencyPlus)", cache.GetValue<string>(parameter));
                Assert.Equal("plant (EfficiencyPlus)", StoredValue(store));
                Assert.Equal(2, ProjectNameCacheProvider.Calls);

                // A batch whose update finds no provider still deletes, and ends the transaction.
                Assert.Throws<NotSupportedException>(() => cache.InTransaction(() =>
                    {
                        cache.UpdateCachedValue<string>(new CacheQueryParameter(project.Id, "project", "test", "unknown"));
                        cache.DeleteCachedValue(parameter);
                    }));
                // The delete in the failed batch still took effect, so this read asks the provider
                // again, making 3 calls.
                Assert.Equal("plant (EfficiencyPlus)", cache.GetValue<string>(parameter));
                Assert.Equal(3, ProjectNameCacheProvider.Calls);
                // A plain delete outside a batch also forces a new computation on the next read,
                // making 4 calls.
                cache.DeleteCachedValue(parameter);
                Assert.Equal("plant (EfficiencyPlus)", cache.GetValue<string>(parameter));
                Assert.Equal(4, ProjectNameCacheProvider.Calls);

                // A key no provider handles has no value; closing the store ends the project.
                Assert.Throws<NotSupportedException>(() => cache.GetValue<string>(new CacheQueryParameter(project.Id, "project", "test", "unknown")));
                platform.Resolve<IPersistenceService>().RemoveStore(store);
                Assert.Null(platform.Resolve<IProjectLifecycleSupport>().ActiveProject);
            }
        }

        private static string StoredValue(INHibernateStore store)
        {
            // ExecuteScalar returns the first row's Value, so the test relies on one cached entry.
            using (var command = store.GetDbCommand("SELECT Value FROM CACHE"))
            using (var stream = new MemoryStream((byte[])command.ExecuteScalar()))
            {
                // The provider writes the name with an XmlSerializer for string, so the same
                // serializer turns the bytes back into text.
                return (string)new XmlSerializer(typeof(string)).Deserialize(stream);
            }
        }
    }
}
