/*
 * Saves a Material in one conversation on a store over a temporary file and removes that store. It
 * then opens a new store on the same file and reads and renames the material in a second
 * conversation. The first phase expects exactly one EndUpdate with Success; the second expects the
 * saved name back and one ItemUpdated for Name. The second store is a new instance, so the name it
 * reads comes from the database file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.MessageBus;
using Xunit;

namespace Ixvivex.Persistence.Tests
{
    /// <summary>
    /// Conversations that write through NHibernate and read back what the database holds; a
    /// change to a loaded instance goes out on the message bus.
    /// </summary>
    public class ConversationTests
    {
        [Fact]
        public void ConversationsWriteThroughNHibernateAndReadBackWhatTheDatabaseHolds()
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.db");
            using (Platform platform = TestPlatform.StartWithoutStores())
            {
                IPersistenceService service = platform.Resolve<IPersistenceService>();
                INHibernateStore store = TestPlatform.CreateStore(platform, file);
                var states = new List<FinalOperationState>();
                // The handler is attached before the conversation runs, so the end of "create" is
                // recorded.
                store.MessageBus.EndUpdate += (sender, e) => states.Add(e.UpdateStatus.FinalState);
                store.ExecuteInNewConversation(c => c.SaveInstance(new Material { Name = "steel" }), "create");
                Assert.Equal(FinalOperationState.Success, Assert.Single(states));
                service.RemoveStore(store);

                store = TestPlatform.CreateStore(platform, file);
                var updated = new List<string>();
                // This subscribes on the second store's message bus; the first store's handlers
                // are not involved.
                store.MessageBus.ItemUpdated += (sender, e) => updated.Add(e.UpdateProperty);
                string name = null;
                store.ExecuteInNewConversation(c =>
                                                   {
                                                       Material material = c.Query<Material>("from Material").Single();
                                                       name = material.Name;
                                                       // Renaming the loaded instance inside the
                                                       // conversation is the change that should raise the
                                                       // single ItemUpdated.
                                                       material.Name = "iron";
                                                   }, "read and rename");
                Assert.Equal("steel", name);
                Assert.Equal("Name", Assert.Single(updated));
                service.RemoveStore(store);
            }
        }
    }
}
