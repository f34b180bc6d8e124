/*
 * Tests of the data-binding service: the typed binding lists whose properties the configured
 * property filters shape, a type description provider registered under its own id, property
 * descriptors that write inside an undo transaction, the change events of a typed binding list
 * over a BindingList, and a name filter used on its own. IPart, Part and UndoablePart are the
 * objects bound. Each platform test starts its own platform and disposes it at the end. The last
 * two tests build their objects directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.WinForms.DataBinding.PropertyFilters;
using Xunit;

namespace Ixvivex.UI.WinForms.DataBinding.Tests
{
    /// <summary>
    /// IPart puts one attribute on each of several properties; the first test expects Cost, Stock
    /// and Colour to be left out of the eight and the other five to be shown.
    /// </summary>
    public interface IPart
    {
        string Label { get; set; }

        decimal Price { get; set; }

        [Browsable(false)]
        decimal Cost { get; set; }

        [ReadOnly(true)]
        decimal Stock { get; set; }

        [Description("Weight in kg")]
        double Weight { get; set; }

        [DisplayName("Code")]
        string Identifier { get; set; }

        [Obsolete]
        string Note { get; set; }

        string Colour { get; set; }
    }

    public class Part : IPart
    {
        /// <summary>
        /// Label is virtual so that UndoablePart can record its changes.
        /// </summary>
        public virtual string Label { get; set; }
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public decimal Stock { get; set; }
        public double Weight { get; set; }
        public string Identifier { get; set; }
        public string Note { get; set; }
        public string Colour { get; set; }
    }

    /// <summary>
    /// A part that records its label changes as undo actions, as undo-aware domain objects do.
    /// </summary>
    public class UndoablePart : Part
    {
        private readonly IUndoRedoManager m_UndoRedoManager;
        private string m_Label;

        public UndoablePart(IUndoRedoManager undoRedoManager)
        {
            m_UndoRedoManager = undoRedoManager;
        }

        /// <summary>
        /// SetInTransaction is true when the last write to Label came while the undo manager had a
        /// transaction started; the undo test uses it to prove that the descriptor's SetValue
        /// opened one.
        /// </summary>
        public bool SetInTransaction { get; private set; }

        public override string Label
        {
            get { return m_Label; }
            set
            {
                // The action writes straight to m_Label, so an undo restores the old value without
                // calling this setter, which would record a further action.
                SetInTransaction = m_UndoRedoManager.TransactionStarted;
                if (SetInTransaction)
                    m_UndoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<string>(m_Label, value, v => m_Label = v));
                // The old value was captured in the action above, because m_Label is overwritten
                // only here.
                m_Label = value;
            }
        }
    }

    /// <summary>
    /// The data-binding service (Ixvivex.UI.WinForms.DataBinding.Internal) with the property filters (Ixvivex.UI.WinForms.DataBinding): the filter configurations of
    /// the object property filter extensions shape the properties that typed binding lists show.
    /// </summary>
    public class DatabindingServiceTests
    {
        /// <summary>
        /// The id under which the service looks up the filters for the parts; an id with no
        /// configuration makes GetTypeDescriptor throw.
        /// </summary>
        private const string PartsFilterId = "ixvivex.ui.winForms.dataBinding.tests.parts";

        [Fact]
        public void TypedBindingListShowsThePropertiesTheConfiguredFiltersLetThrough()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IDatabindingService service = platform.Resolve<IDatabindingService>();
                ITypedList list = (ITypedList)service.GetTypedBindingList<IPart>(new List<IPart> { new Part() }, PartsFilterId);

                // The names are sorted so that the check ignores the order of the descriptors.
                PropertyDescriptorCollection properties = list.GetItemProperties(null);
                Assert.Equal(new[] { "Identifier", "Label", "Note", "Price", "Weight" },
                             properties.Cast<PropertyDescriptor>().Select(property => property.Name).OrderBy(name => name));
                // Label has no DisplayName attribute, so "Part label" can only come from a filter
                // renaming it.
                Assert.Equal("Part label", properties["Label"].DisplayName);

                Assert.Throws<InvalidOperationException>(() => service.GetTypeDescriptor(new Part(), "ixvivex.ui.winForms.dataBinding.tests.unknown"));
            }
        }

        [Fact]
        public void TypedBindingListTakesThePropertiesOfARegisteredProvider()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IDatabindingService service = platform.Resolve<IDatabindingService>();
                const string registeredId = "ixvivex.ui.winForms.dataBinding.tests.registered";
                // Part's own default provider is registered under a new id, so the list gets
                // Part's plain properties, Cost among them.
                service.RegisterTypeDescriptionProvider(registeredId, TypeDescriptor.GetProvider(typeof(Part)));
                ITypedList list = (ITypedList)service.GetTypedBindingList<Part>(new List<Part> { new Part() }, registeredId);

                Assert.NotNull(list.GetItemProperties(null)["Cost"]);
            }
        }

        [Fact]
        public void ARenamedPropertyIsChangedInAnUndoTransaction()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IUndoRedoManager undoRedoManager = platform.Resolve<IUndoRedoManager>();
                UndoablePart part = new UndoablePart(undoRedoManager) { Label = "old" };
                PropertyDescriptor label = platform.Resolve<IDatabindingService>().GetTypeDescriptor(part, PartsFilterId).GetProperties()["Label"];

                // Writing through the filtered descriptor must start an undo transaction before
                // the setter runs.
                label.SetValue(part, "new");
                Assert.True(part.SetInTransaction);

                // The undo runs the action recorded in the setter, which writes "old" back.
                undoRedoManager.Undo();
                Assert.Equal("old", part.Label);
            }
        }

        [Fact]
        public void ATypedBindingListOverABindingListReportsEachChangeOnce()
        {
            var content = new BindingList<Part>();
            // No platform is needed; the list wraps the BindingList with Part's default type
            // descriptor.
            var list = new Generic.TypedBindingList<Part>(TypeDescriptor.GetProvider(typeof(Part)).GetTypeDescriptor(typeof(Part)), "Parts", content);
            var changes = new List<ListChangedType>();
            list.ListChanged += (sender, e) => changes.Add(e.ListChangedType);

            list.Add(new Part());
            list.RemoveAt(0);
            content.Add(new Part());

            // Three changes must give exactly three events, so a change made through the wrapper
            // is reported once, although the wrapped BindingList raises ListChanged too.
            Assert.Equal(new[] { ListChangedType.ItemAdded, ListChangedType.ItemDeleted, ListChangedType.ItemAdded }, changes.ToArray());
        }

        [Fact]
        public void ANameFilterWithoutUndoTransactionStillRenamesTheProperty()
        {
            PropertyDescriptor label = TypeDescriptor.GetProperties(typeof(Part))["Label"];

            // The filter is built with null and false as its last two arguments and still renames
            // a descriptor taken straight from TypeDescriptor, outside any platform.
            Assert.Equal("Shown", new NameFilter("Label", "Shown", null, false).GetCustomDescriptor(label).DisplayName);
        }
    }
}
