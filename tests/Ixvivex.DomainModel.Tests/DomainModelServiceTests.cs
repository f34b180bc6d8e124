/*
 * Starts a platform per test from TestPlatform.Start inside using blocks, adds a TestStore to the
 * domain model service, and checks instance creation, rule validation and listener messages. The
 * last two tests use DomainCollection and its undo action with no platform at all.
 */
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.DomainModel.Default;
using Xunit;

namespace Ixvivex.DomainModel.Tests
{
    /// <summary>
    /// The domain model service (Ixvivex.DomainModel.Internal) with the domain base classes (Ixvivex.DomainModel.Default): a store added to the
    /// service gets the bundles' domain types, instance factories and builders; its instances reach
    /// the listeners through the service's message bus; the consistency rules check them.
    /// </summary>
    public class DomainModelServiceTests
    {
        /// <summary>
        /// The store is added to the service first and then given the service's message bus, which
        /// the listener test relies on to hear the store's instances.
        /// </summary>
        private static TestStore AddStore(Platform platform)
        {
            IDomainModelService service = platform.Resolve<IDomainModelService>();
            TestStore store = new TestStore();
            service.AddStore(store);
            // As the persistence service does for the stores it opens.
            store.MessageBus = service.MessageBus;
            return store;
        }

        [Fact]
        public void StoreCreatesInstancesThroughFactoriesAndBuildersAndRulesCheckThem()
        {
            using (Platform platform = TestPlatform.Start())
            {
                TestStore store = AddStore(platform);
                Assert.Contains(store, platform.Resolve<IDomainModelService>().GetStores());

                IWidget byFactory = store.Activator.CreateInstance<IWidget>();
                // The same interface is created two ways, without arguments and with an empty
                // string argument, so both paths are validated below.
                IWidget byArguments = store.Activator.CreateInstance<IWidget>("");
                Assert.IsType<Widget>(byFactory);
                Assert.Equal("Widget", byFactory.Name);
                Assert.Same(store, byFactory.DomainModelStore);
                // A builder looked up by its id must also be bound to the store that looked it up.
                Assert.Same(store, store.Activator.GetInstanceBuilder<WidgetBuilder>("ixvivex.domainModel.tests.widgetBuilder").DomainModelStore);

                ConsistencyValidationResult[] results = platform.Resolve<IDomainModelConsistencyValidationService>()
                    .ValidateModel(new[] { byFactory, byArguments }).ToArray();
                // Of the two instances validated, exactly one result is expected, and it must be
                // an error.
                Assert.Equal(Severity.Error, Assert.Single(results).Severity);
            }
        }

        [Fact]
        public void ListenersHearCreatedAndChangedInstances()
        {
            using (Platform platform = TestPlatform.Start())
            {
                TestStore store = AddStore(platform);

                IWidget widget = store.Activator.CreateInstance<IWidget>();
                // Initialization is completed before the rename, and the test then expects both a
                // created message for the widget and an update naming the Name property.
                widget.NewInstanceInitializationCompleted();
                widget.Name = "Renamed";

                Assert.Contains(widget, RecordingListener.Created);
                Assert.Contains("Name", RecordingListener.Updated);
            }
        }

        [Fact]
        public void ACollectionGetsItsItemsBackWhenItsRedoneClearIsUndone()
        {
            var frame = new Widget { Name = "frame" };
            var wheel = new Widget { Name = "wheel" };
            // The collection belongs to frame and is backed by the HashedSet; the initializer adds
            // wheel through the collection.
            var parts = new DomainCollection<IWidget>(frame, new Iesi.Collections.HashedSet()) { wheel };
            var clear = new DomainCollectionClearItemsUndoRedoAction<IWidget>(parts);

            // Redo performs the clear, and Undo must put back the items it removed, which leaves
            // exactly wheel.
            clear.Redo();
            clear.Undo();

            Assert.Same(wheel, Assert.Single(parts));
        }

        [Fact]
        public void ClearingACollectionEmptiesItsPersistedSet()
        {
            var frame = new Widget { Name = "frame" };
            var set = new Iesi.Collections.HashedSet();
            var parts = new DomainCollection<IWidget>(frame, set) { new Widget { Name = "wheel" } };
            // Adding through the collection must also add to the backing set.
            Assert.Equal(1, set.Count);

            parts.Clear();

            Assert.Empty(parts);
            // Clear must empty the backing set as well as the collection.
            Assert.True(set.IsEmpty);
        }
    }
}
