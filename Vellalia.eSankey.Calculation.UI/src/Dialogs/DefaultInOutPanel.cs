/*
 * Edits the input or output items of one process specification in a virtual-mode grid, one row per
 * item, with a formula bar above it for the selected row's variable id and expression. Init copies
 * the side's arrows into Links, fills the node combo, filters the known flows and builds rows
 * whose Tag holds the item. From then on CellValueNeeded renders every cell from that item, its
 * entry in Entries, the arrow map in specification.Interface.ItemArrows, the errors gathered by
 * UpdateErrorState and the calculated values in ExcelCellValues. Edits come back through
 * CellValuePushed and the formula bar handlers, which write into the item, the side's items
 * dictionary and ItemArrows, keeping both dictionaries keyed by the same id. Insert, known-flow
 * and remove actions add or drop the item, its arrow mapping and its grid row together and report
 * each change through the Changed handler.
 */
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.SI_Units;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    public delegate void OpenDialogDelegate(object sender, EventArgs e);
    public enum UserTypes { Demo, Reader, Expert };

    /// <summary>
    /// The panel does nothing useful until Init is called. UnitConverter, ExcelCellValues,
    /// KnowFlows, EntryImageList and Capabilities are set from outside; KnowFlows is read only
    /// during Init, and EntryImageList reaches the grid's material column only then.
    /// </summary>
    public class DefaultInOutPanel : UserControl, IUnitConverterSupport, IExcelCellSupport
    {
        #region Constants

        /// <summary>
        /// These display texts are also compared when a node is chosen, so renaming one changes
        /// what matches.
        /// </summary>
        public const string NotAssignedLink = "Not Assigned";
        /// <summary>
        /// Display text for items mapped to specification.Interface.HiddenInputLink. Only an input
        /// panel adds it to the node combo, and choosing it maps the item to that special id in
        /// ItemArrows and LinkGroupId.
        /// </summary>
        public const string HiddenInput = "Default Input (Invisible)";
        /// <summary>
        /// Output counterpart of HiddenInput: offered only by a panel whose side is Outputs, and
        /// mapped to HiddenOutputLink when chosen.
        /// </summary>
        public const string HiddenOutput = "Default Output (Invisible)";
        /// <summary>
        /// Display text for specification.Interface.AllArrows. Both sides offer it, and InsertEntry
        /// maps a new item to that id when nothing is selected and Links is empty.
        /// </summary>
        public const string AllArrows = "All Nodes";
        public const bool HiddenInOutSupport = true;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Created by Init around DataGridView. The cell and button handlers find every column
        /// through its IndexOfColumn rather than fixed positions, so they depend on Init having
        /// run.
        /// </summary>
        protected DataGridSupport dgs;

        /// <summary>
        /// Set by Init. DataSet supplies the item dictionaries, the specification type and the id
        /// checks; Interface supplies ItemArrows and the three special arrow ids that stand for
        /// hidden input, hidden output and all nodes.
        /// </summary>
        protected ProcessSpecificationModel specification;

        /// <summary>
        /// May stay null. Then coefficient edits and typed flows are read as plain numbers in the
        /// current culture, and the data entry unit menus receive no items.
        /// </summary>
        private IUnitConverter unitConverter;

        /// <summary>
        /// UpdateLayout replaces this with In or Out, so generated ids use the side prefix only
        /// after Init.
        /// </summary>
        protected string defaultPrefix = "VAR";
        /// <summary>
        /// Names of nodes reached by more than one link of this side. GetNodes rebuilds it,
        /// UpdateErrorState turns a non-empty set into at least a Warning, and the error column
        /// marks rows whose node name is in it.
        /// </summary>
        private HashSet<string> arrowDuplicates = new HashSet<string>();
        /// <summary>
        /// This side's errors keyed by upper-case item id, refilled by each UpdateErrorState call.
        /// The error column shows their icon and message, and a Critical entry makes the flow cell
        /// show #Error! in place of the number.
        /// </summary>
        private Dictionary<string, ICalculationError> myErrors = new Dictionary<string, ICalculationError>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Built by Init around the collection passed in. Lookups by entry id in this panel are
        /// null-checked before use, and its MruEntries feed the insert menus and the search dialog.
        /// </summary>
        public Entries.EntryCollectionWithMruEx Entries { get; private set; }

        /// <summary>
        /// Passed on unchanged to the local properties dialog together with Entries.
        /// </summary>
        public Vellalia.eSankey.Calculation.DomainModel.Properties.PropertyCollection Properties { get; private set; }

        /// <summary>
        /// The process being edited. Its Id plus an item id form the ProcessItemId key used to look
        /// up calculated values in ExcelCellValues.
        /// </summary>
        public ProcessModel CalcNode { get; private set; }

        /// <summary>
        /// List copy of this side's arrows, taken in Init. FindArrow, GetNodes, node matching in
        /// CellValuePushed, the insert defaults and CheckButtons all read it, so a change to the
        /// process's arrows is seen only after another Init.
        /// </summary>
        public List<ArrowModel> Links { get; private set; }

        /// <summary>
        /// Called with InOutEventArgs for this side and the affected item: Inserted for each loaded
        /// row and each new item, LinkUpdated after a node edit with OldLinkGUID set, and Removed
        /// just before an item is dropped. A null handler skips notification.
        /// </summary>
        public EventHandler Changed { get; set; }

        /// <summary>
        /// Taken from the index argument of Init.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Inputs in this class. A subclass returning Outputs switches the items dictionary, the id
        /// prefix to Out, the header texts, node names from source to destination, the hidden node
        /// offered and the material loss options.
        /// </summary>
        protected virtual SpecificationSides side { get { return SpecificationSides.Inputs; } }

        /// <summary>
        /// Read by Init for MaterialColumn's left icons, and by each MRU menu build for the entry
        /// icons.
        /// </summary>
        public ImageList EntryImageList { get; set; }

        /// <summary>
        /// Compared with ExtensionType.NoExtension: a value above it shows the boundary and
        /// material loss columns and the extension items of the options menu, and lets the Type
        /// cell encode the entry type.
        /// </summary>
        public ExtensionType Capabilities { get; set; }

        /// <summary>
        /// Same field as unitConverter; null is allowed and leads to plain number parsing.
        /// </summary>
        public IUnitConverter UnitConverter { get { return unitConverter; } set { unitConverter = value; } }

        /// <summary>
        /// Keyed by process and item id. When this is null, flow cells show placeholders instead of
        /// numbers.
        /// </summary>
        public Dictionary<ProcessItemId, double> ExcelCellValues { get; set; }

        /// <summary>
        /// Known flow amounts by arrow and entry, read only when Init runs GetMyKnownFlows, so
        /// assigning it afterwards has no effect until the next Init. Only the keys are used when
        /// inserting, so inserted items start at value 0.
        /// </summary>
        public Dictionary<ArrowEntry, double> KnowFlows {  get; set; } 

        /// <summary>
        /// This side's subset of KnowFlows, rebuilt by each Init; AddKnownFlows and
        /// InsertKnownFlows walk it.
        /// </summary>
        protected Dictionary<ArrowEntry, double> MyKnowFlows { get; set; }

        /// <summary>
        /// The side picks the Outputs or Inputs dictionary; subclasses change it by overriding
        /// side.
        /// </summary>
        private Dictionary<string, InOutItemModel> items
        {
            get
            {
                if (side == SpecificationSides.Outputs)
                {
                    return specification.DataSet.Outputs;
                }
                else
                {
                    return specification.DataSet.Inputs;
                }
            }
        }

        /// <summary>
        /// Undefined until Init supplies a specification.
        /// </summary>
        public ProcessSpecificationType ProcessSpecificationType
        {
            get
            {
                if(specification == null)
                {
                    return ProcessSpecificationType.Undefined;
                }

                return specification.DataSet.ProcessSpecificationType; 
            }
        }

        #endregion Properties

        /// <summary>
        /// Only builds the controls; data, links and the column wiring arrive with Init, so until
        /// then the grid has no rows.
        /// </summary>
        public DefaultInOutPanel()
        {
            InitializeComponent();
            Capabilities = default(ExtensionType);
        }

        /// <summary>
        /// Returns false in every case.
        /// </summary>
        public bool Disabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only a specification type change relays out the columns.
        /// </summary>
        public void OnChanged(object sender, EventArgs e)
        {
            // Other senders or argument types are ignored. The event args only trigger the
            // relayout; updateLayout reads the type from the stored specification.
            if (sender != null && e != null && e is ProcessSpecificationTypeEventArgs)
            {
                updateLayout();
            }
        }

        /// <summary>
        /// Alias is shown only for Cost. Cost and Input show coefficients; other types show flow
        /// rates. The formula bar appears only for Arrow. Loss and boundary columns need
        /// extensions.
        /// </summary>
        protected void updateLayout()
        {
            AliasColumn.Visible = ProcessSpecificationType == ProcessSpecificationType.Cost;
            if(ProcessSpecificationType == ProcessSpecificationType.Cost || 
                ProcessSpecificationType == ProcessSpecificationType.Input)
            {
                CoefficientColumn.HeaderText = "Coefficient";
                CoefficientColumn.ToolTipText = string.Empty;
                CoefficientColumn.ReadOnly = false;
                // The formula bar is hidden here because Input and Cost values are typed straight
                // into the grid and parsed with their unit in CellValuePushed.
                panelExcel.Visible = false;
            }
            else
            {
                CoefficientColumn.HeaderText = "Flow Rate";
                CoefficientColumn.ToolTipText = "Flow rate per year," + Environment.NewLine + "(values taken from the first period and the default scenario)";
                CoefficientColumn.ReadOnly = false;
                if (ProcessSpecificationType == ProcessSpecificationType.Arrow)
                {
                    // Only Arrow specifications show the formula bar, where flows can be typed as
                    // numbers with units or as expressions starting with =.
                    panelExcel.Visible = true;
                }
                else
                {
                    panelExcel.Visible = false;
                }
            }

            // The options menu uses the same comparison for its extension items, so columns and
            // menu agree.
            MaterialLossColumn.Visible = Capabilities > ExtensionType.NoExtension;
            BoundaryColumn.Visible = Capabilities > ExtensionType.NoExtension;
        }

        public void Init(Entries.IEntryCollectionWithMru entryCollection, Vellalia.eSankey.Calculation.DomainModel.Properties.PropertyCollection properties, ProcessModel aNode, ProcessSpecificationModel aSpecification, IEnumerable<ArrowModel> incomingArrows, IEnumerable<ArrowModel> outgoingArrows, int index, IEnumerable<StorageModel> storages)
        {
            Index = index;
            // dgs has to exist before the MaterialColumn wiring below, which asks it for the
            // positions of TypeColumn and ReadOnlyColumn.
            dgs = new DataGridSupport(DataGridView);

            // With VirtualMode the grid asks CellValueNeeded for each value and passes edits to
            // CellValuePushed. User row adding and deleting are off, so rows are created only by
            // CreateRows and InsertEntryAndArrow and removed only by CreateRows and Remove.
            DataGridView.VirtualMode = true;
            DataGridView.ReadOnly = false;
            DataGridView.AllowUserToAddRows = false;
            DataGridView.AllowUserToDeleteRows = false;
            // MaterialColumn draws icons from the values of two other columns. The left icon comes
            // from TypeColumn with EntryImageList, the right from ReadOnlyColumn with imageList3.
            // EntryImageList is read here only once, so it must be assigned before Init.
            MaterialColumn.ImageListLeft = EntryImageList;
            MaterialColumn.ColumnIndexLeft = dgs.IndexOfColumn(TypeColumn);
            MaterialColumn.ImageListRight = imageList3;
            MaterialColumn.ColumnIndexRight = dgs.IndexOfColumn(ReadOnlyColumn);
            // The incoming collection is wrapped rather than stored, and the wrapper provides the
            // MruEntries used by the menus.
            this.Entries = new Entries.EntryCollectionWithMruEx(entryCollection);
            this.Properties = properties;
            CalcNode = aNode;
            specification = aSpecification;
            // Order matters here. UpdateLayout fills Links and sets defaultPrefix, and GetNodes
            // reads Links. GetNodes clears the node list, so the special entries must be appended
            // after it. GetMyKnownFlows filters through FindArrow, which needs Links. updateLayout
            // runs last because it reads the specification type.
            UpdateLayout(incomingArrows, outgoingArrows);
            GetNodes();
            AppendSpecialNodes();
            GetMyKnownFlows();
            // The formula bar starts cleared and disabled; it is enabled once a row is selected.
            UpdateCellVisibility(false);

            // The specification test comes first because items reads specification.DataSet;
            // without a specification the grid stays empty.
            if (specification != null && items != null)
            {
                this.CreateRows();
            }

            // CheckButtons needs both Links and items, so it runs after the rows are built.
            this.CheckButtons();

            updateLayout();
        }

        /// <summary>
        /// Keeps only the known flows whose arrow belongs to this side. KnowFlows must be set
        /// before Init; otherwise the set stays empty.
        /// </summary>
        private void GetMyKnownFlows()
        {
            // A new dictionary on each call, so a repeated Init drops flows gathered for earlier
            // links.
            MyKnowFlows = new Dictionary<ArrowEntry, double>();
            if(KnowFlows != null)
            {
                foreach(KeyValuePair<ArrowEntry, double> aPair in KnowFlows)
                {
                    // FindArrow searches only this side's Links. Example: for an input panel, a
                    // known flow on an outgoing arrow is dropped.
                    if(FindArrow(aPair.Key.ArrowId) != null)
                    {
                        MyKnowFlows.Add(aPair.Key, aPair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// The other side's sequence is not enumerated. ToList copies the chosen sequence, so later
        /// changes to the passed collection do not reach Links.
        /// </summary>
        private void UpdateLayout(IEnumerable<ArrowModel> incomingArrows, IEnumerable<ArrowModel> outgoingArrows)
        {
            if (side == SpecificationSides.Inputs)
            {
                defaultPrefix = "In";
                Links = incomingArrows.ToList();
                NodeColumn.HeaderText = "Input Node";
                MaterialColumn.HeaderText = "Input Flow";
            }
            else
            {
                defaultPrefix = "Out";
                Links = outgoingArrows.ToList();
                NodeColumn.HeaderText = "Output Node";
                MaterialColumn.HeaderText = "Output Flow";
            }
        }

        /// <summary>
        /// Appended after the node names from GetNodes, so the combo lists real nodes first, and
        /// each text CellValueNeeded can return for a special id is present among the combo items.
        /// Example: an output panel ends with Default Output (Invisible), All Nodes and Not
        /// Assigned.
        /// </summary>
        private void AppendSpecialNodes()
        {
            if(side == SpecificationSides.Inputs)
            {
                NodeColumn.Items.Add(HiddenInput);
            }
            else
            {
                NodeColumn.Items.Add(HiddenOutput);
            }
            NodeColumn.Items.Add(AllArrows);
            NodeColumn.Items.Add(NotAssignedLink);
        }

        /// <summary>
        /// Fills the node combo with each distinct node name once. A name reached by more than one
        /// arrow goes into arrowDuplicates. Selection works by name, and the first arrow with that
        /// name wins. Example: arrows from A, B, A give the items A and B and the duplicates {A}.
        /// </summary>
        private void GetNodes()
        {
            // Both the duplicate set and the combo items are rebuilt from scratch, so names from
            // an earlier Init do not remain.
            arrowDuplicates.Clear();
            HashSet<string> names = new HashSet<string>();

            NodeColumn.Items.Clear();
            foreach (ArrowModel anArrow in Links)
            {
                string name;
                if (side == SpecificationSides.Inputs)
                {
                    // Inputs are named after the arrow's source node and outputs after its
                    // destination; CellValueNeeded and CellValuePushed make the same choice, so
                    // combo text and matching stay consistent.
                    name = anArrow.SourceNode.Name;
                }
                else
                {
                    name = anArrow.DestinationNode.Name;
                }

                if (!names.Contains(name))
                {
                    NodeColumn.Items.Add(name);
                    names.Add(name);
                }
                else if (!arrowDuplicates.Contains(name))
                {
                    arrowDuplicates.Add(name);
                }
            }
        }

        /// <summary>
        /// Error keys are upper-case item ids, so varErrors must be keyed the same way. The level
        /// only rises from Information, and duplicate node names raise it to at least Warning.
        /// </summary>
        public void UpdateErrorState(Dictionary<string, ICalculationError> varErrors, Dictionary<int, ICalculationError> functionErrors, out ErrorLevel level)
        {
            // Starts at Information, so with a null varErrors the result is Information, or
            // Warning when node names are duplicated.
            level = ErrorLevel.Information; 
            myErrors.Clear();
            if(varErrors != null)
            {
                // Only this side's items are checked, so only errors whose id matches an item here
                // enter myErrors.
                foreach(InOutItemModel anItem in items.Values)
                {
                    string id = anItem.Id.ToUpper();
                    if (varErrors.ContainsKey(id))
                    {
                        ICalculationError error = varErrors[id];
                        // The highest level found, by enum order, is kept; each matching error is
                        // also stored for the error and flow cells.
                        if (error.ErrorLevel > level)
                        {
                            level = error.ErrorLevel;
                        }
                        myErrors[id] = error;
                    }
                }
            }

            if(arrowDuplicates.Count > 0 && level < ErrorLevel.Warning )
            {
                level = ErrorLevel.Warning;
            }

            // The error column is shown only when there is an own error or a duplicate node name.
            if(myErrors.Count > 0 || arrowDuplicates.Count > 0)
            {
                ErrorColumn.Visible = true;
            }
            else
            {
                ErrorColumn.Visible = false;
            }
        }


        /// <summary>
        /// Linear search over this side's links. Returns null for special ids and for arrows of the
        /// other side.
        /// </summary>
        private ArrowModel FindArrow(ArrowId aLinkGUID)
        {
            // The first link with an equal id is returned; equality is decided by ArrowId's ==
            // operator.
            ArrowModel link = null;
            foreach (ArrowModel anArrow in Links)
            {
                if (anArrow.Id == aLinkGUID)
                {
                    link = anArrow;
                    break;
                }
            }
            return link;
        }

        /// <summary>
        /// Insert needs at least one arrow, and Remove needs at least one item.
        /// </summary>
        protected virtual void CheckButtons()
        {
            InsertItemButton.Enabled = Links.Count > 0; 
            RemoveItemButton.Enabled = items.Count > 0;
        }

        /// <summary>
        /// In virtual mode rows carry no data and only Tag links a row to its item. Row order
        /// follows the enumeration order of the items dictionary.
        /// </summary>
        protected virtual void CreateRows()
        {
            // Existing rows are dropped first, so calling this again rebuilds the grid from the
            // current dictionary.
            DataGridView.Rows.Clear();
            if (items.Count > 0)
            {
                // One row is added and copied Count - 1 times. Example: three items give one Add
                // and AddCopies(0, 2), three rows in all.
                DataGridView.Rows.Add();
                if (items.Count > 1)
                {
                    DataGridView.Rows.AddCopies(0, items.Count - 1);
                }

                int row = 0;
                foreach (InOutItemModel aItem in items.Values)
                {
                    // Tags follow the same enumeration order, so row n holds the n-th item of
                    // items.Values.
                    DataGridView.Rows[row].Tag = aItem;
                    row++;
                }
            }

            // Each loaded item is announced as Inserted so listeners see the same events as for
            // new items.
            if (Changed != null)
            {
                foreach (InOutItemModel aItem in items.Values)
                {
                    var eventArgs = new InOutEventArgs(side, aItem, NodeUpdateModes.Inserted);
                    Changed(this, eventArgs);
                }
            }
        }

        #region Alias

        /// <summary>
        /// Pads to at least two digits: 7 gives "07", 12 gives "12" and 123 gives "123".
        /// </summary>
        private string IntToIdx(int idx)
        {
            string idxStr = idx.ToString();
            if(idxStr.Length < 2)
            {
                idxStr = "0" + idxStr;
            }
            return idxStr; 
        }

        /// <summary>
        /// Builds an id not yet in the data set. callers pass the row's current id when renaming
        /// and null when adding. A two-digit counter is added when the prefix is the default one, or
        /// once the bare name is taken. Example: with "In00" and "In01" taken and the default
        /// prefix, the result is "In02".
        /// </summary>
        protected virtual string MakeUnique(string aPrefix, string notGuid)
        {
            bool isDefaultIdentifier;
            string defValPrefix = Helpers.CreateValidIdentifier(aPrefix, defaultPrefix, out isDefaultIdentifier);
            string candName = defValPrefix;
            int i = 0;
            if (isDefaultIdentifier)
            {
                candName = defValPrefix + IntToIdx(i);
            }
            // notGuid lets the row's own id count as free. Without a default prefix the bare name
            // is tried first and the counter then starts at 1. Example: if Steel is taken, the
            // next tries are Steel01, Steel02 and so on, and Steel00 is not tried.
            while (specification.DataSet.ExistsID(candName, notGuid))
            {
                i++;
                candName = defValPrefix + IntToIdx(i);
            }

            return candName;
        }

        #endregion Alias

        /// <summary>
        /// Grid event entry; the work is in the protected CellValueNeeded, which subclasses can
        /// call as well.
        /// </summary>
        protected void DataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            CellValueNeeded(e);
        }

        /// <summary>
        /// Picks the column by comparing e.ColumnIndex with dgs.IndexOfColumn for each column in
        /// turn. Rows outside the grid get null, and a row without an item, or an unknown column,
        /// gets an empty string.
        /// </summary>
        protected void CellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 | e.RowIndex >= DataGridView.Rows.Count)
            {
                e.Value = null;
                return;
            }

            InOutItemModel anItem = null;
            DataGridViewRow row = DataGridView.Rows[e.RowIndex];
            if (row.Tag != null && row.Tag is InOutItemModel)
            {
                anItem = row.Tag as InOutItemModel;

                //Node
                if (e.ColumnIndex == dgs.IndexOfColumn(NodeColumn))
                {
                    // The arrow comes from ItemArrows, not from the item's LinkGroupId. Special
                    // ids are tested first; an arrow id that is neither special nor in Links shows
                    // Not Assigned, and so does an item without a mapping.
                    ArrowId guid;
                    if (specification.Interface.ItemArrows.TryGetValue(anItem.Id, out guid))
                    {
                        if (guid == specification.Interface.HiddenInputLink)
                        {
                            e.Value = HiddenInput;
                        }
                        else if (guid == specification.Interface.HiddenOutputLink)
                        {
                            e.Value = HiddenOutput;
                        }
                        else if (guid == specification.Interface.AllArrows)
                        {
                            e.Value = AllArrows;
                        }
                        else
                        {
                            ArrowModel anArrow = FindArrow(guid);
                            if (anArrow != null)
                            {
                                if (side == SpecificationSides.Inputs)
                                {
                                    // Same source or destination choice as GetNodes, so the shown
                                    // text is one of the combo's items.
                                    e.Value = anArrow.SourceNode.Name;
                                }
                                else
                                {
                                    e.Value = anArrow.DestinationNode.Name;
                                }
                            }
                            else
                            {
                                if (guid == specification.Interface.HiddenInputLink)
                                {
                                    e.Value = HiddenInput;
                                }
                                else if (guid == specification.Interface.HiddenOutputLink)
                                {
                                    e.Value = HiddenOutput;
                                }
                                else if (guid == specification.Interface.AllArrows)
                                {
                                    e.Value = AllArrows;
                                }
                                else
                                {
                                    e.Value = NotAssignedLink;
                                }
                            }
                        }
                    }
                    else
                    {
                        e.Value = NotAssignedLink;
                    }
                }

                //Errors
                else if (e.ColumnIndex == dgs.IndexOfColumn(ErrorColumn))
                {
                    // Upper-cased to match the keys UpdateErrorState stores in myErrors.
                    string id = anItem.Id.ToUpper();
                    ArrowId guid;
                    string arrowName = string.Empty;
                    // The TryGetValue result is not used; an unmapped item leaves guid at its
                    // default null and skips the node lookup, so it cannot get the duplicate-name
                    // warning.
                    specification.Interface.ItemArrows.TryGetValue(anItem.Id, out guid);
                    if (guid != null)
                    {
                        ArrowModel anArrow = FindArrow(guid);
                        if (anArrow != null)
                        {
                            if (side == SpecificationSides.Inputs)
                            {
                                arrowName = anArrow.SourceNode.Name;
                            }
                            else
                            {
                                arrowName = anArrow.DestinationNode.Name;
                            }
                        }
                    }

                    // An own calculation error takes precedence over the duplicate-name warning.
                    // The tooltip is set on the cell while its value is being supplied.
                    if (myErrors.ContainsKey(id))
                    {
                        var error = myErrors[id];
                        // Casting ErrorLevel to int indexes imageListErrorImages (Empty,
                        // Icon_Info, Icon_Warning, Icon_Error, in that order). The enum's numeric
                        // order and that image list must stay aligned.
                        e.Value = imageListErrorImages.Images[(int)error.ErrorLevel];
                        DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = error.Message;
                    }
                    else if (guid != null && arrowName.Length > 0 && arrowDuplicates.Contains(arrowName))
                    {
                        e.Value = imageListErrorImages.Images[(int)ErrorLevel.Warning];
                        string msg; 
                        if (side == SpecificationSides.Inputs)
                        {
                            msg = "Ambiguous input node" + Environment.NewLine + "(all input nodes of this process should have different names)";
                        }
                        else
                        {
                            msg = "Ambiguous output node" + Environment.NewLine + "(all output nodes of this process should have different names)";                            
                        }
                        DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = msg;
                    }
                    else
                    {
                        e.Value = imageListErrorImages.Images[(int)ErrorLevel.Information];
                        DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = string.Empty;
                    }
                }

                //Variable
                else if (e.ColumnIndex == dgs.IndexOfColumn(VariableColumn))
                {
                    e.Value = anItem.Id;
                }

                //Type
                else if (e.ColumnIndex == dgs.IndexOfColumn(TypeColumn))
                {
                    // The Type cell holds a number, not text. Init wires it as MaterialColumn's
                    // ColumnIndexLeft next to ImageListLeft, so these numbers must stay in step
                    // with EntryImageList. The base is 1 for plain entries and 5 for generic ones.
                    // Without extensions, or for a generic entry covering all entry types, the
                    // value is base minus one; otherwise it is base plus the numeric EntryType.
                    // Example: a plain entry without extensions gives 0, and a generic entry with
                    // AllEntryTypes gives 4.
                    IEntry entry = Entries[anItem.EntryId];
                    if (entry != null)
                    {
                        int type = 1;
                        bool all = false;
                        if (entry is IGenericEntry)
                        {
                            type = 5;
                            all = (entry as IGenericEntry).AllEntryTypes;
                        }
                        if (Capabilities <= ExtensionType.NoExtension || all)
                        {
                            e.Value = type - 1;
                        }
                        else
                        {
                            e.Value = type + (int)entry.EntryType;
                        }
                    }
                    else
                    {
                        // A missing entry gives 0, the same value as a plain entry without
                        // extensions.
                        e.Value = 0;
                    }
                }

                //Material
                else if (e.ColumnIndex == dgs.IndexOfColumn(MaterialColumn))
                {
                    IEntry entry = Entries[anItem.EntryId];
                    if (entry != null)
                    {
                        e.Value = entry.Name;
                    }
                    else
                    {
                        // A missing entry shows its raw id so the row is still identifiable.
                        e.Value = anItem.EntryId.ToString();
                    }
                }

                //Alias
                else if (e.ColumnIndex == dgs.IndexOfColumn(AliasColumn))
                {
                    e.Value = anItem.Alias;
                }

                //Value
                else if (e.ColumnIndex == dgs.IndexOfColumn(CoefficientColumn))
                {
                    var aType = ProcessSpecificationType;
                    // For Input and Cost the stored coefficient is shown through
                    // Helpers.DoubleToString whether or not the item has its own unit; the unit
                    // itself appears in the Unit column.
                    if (aType == ProcessSpecificationType.Input || aType == ProcessSpecificationType.Cost)
                    {
                        if (anItem.Unit.Length > 0)
                        {
                            e.Value = Helpers.DoubleToString(anItem.Value);
                        }
                        else
                        {
                            e.Value = Helpers.DoubleToString(anItem.Value);
                        }
                    }
                    else
                    {
                        // Only a Critical error replaces a number with #Error!; warnings still
                        // show the value.
                        bool isError = false;
                        string id = anItem.Id.ToUpper();
                        if (myErrors.ContainsKey(id))
                        {
                            isError = myErrors[id].ErrorLevel == ErrorLevel.Critical;
                        }

                        // A NaN value or a Manual or LiveLink cell shows its expression while its
                        // row is being edited. Otherwise it shows the calculated value from
                        // ExcelCellValues when one exists.
                        if(double.IsNaN(anItem.Value) || anItem.CellType == InOutCellType.Manual || anItem.CellType == InOutCellType.LiveLink)
                        {
                            if(DataGridView.IsCurrentCellInEditMode && DataGridView.CurrentRow.Index == e.RowIndex)
                            {
                                e.Value = anItem.CellExpression;
                            }
                            else if (anItem.CellType == InOutCellType.Manual || anItem.CellType == InOutCellType.LiveLink)
                            {
                                bool found = false;
                                if (ExcelCellValues != null)
                                {
                                    double val = 0;
                                    // Calculated values are keyed by this process's id together
                                    // with the item id.
                                    ProcessItemId itId = ProcessItemId.New(CalcNode.Id, anItem.Id);
                                    found = ExcelCellValues.TryGetValue(itId, out val);
                                    if (found)
                                    {
                                        if (!isError)
                                        {
                                            e.Value = Helpers.DoubleToString(val);
                                        }
                                        else
                                        {
                                            e.Value = "#Error!";
                                        }
                                    }
                                }
                                // With no calculated value, Manual and LiveLink cells show Inflow
                                // or Outflow. UpdateExpression reads those two words back as
                                // "clear to Manual", so the placeholder survives an edit round
                                // trip.
                                if (!found)
                                {
                                    if (side == SpecificationSides.Inputs)
                                    {
                                        e.Value = "Inflow";
                                    }
                                    else
                                    {
                                        e.Value = "Outflow";
                                    }
                                }
                            }
                            else
                            {
                                // NaN items whose type is neither Manual nor LiveLink land here,
                                // such as an expression waiting for a result.
                                bool found = false;
                                if (ExcelCellValues != null)
                                {
                                    double val = 0;
                                    ProcessItemId itId = ProcessItemId.New(CalcNode.Id, anItem.Id);
                                    found = ExcelCellValues.TryGetValue(itId, out val);
                                    if (found)
                                    {
                                        if (!isError)
                                        {
                                            e.Value = Helpers.DoubleToString(val);
                                        }
                                        else
                                        {
                                            e.Value = "#Error!";
                                        }
                                    }
                                }
                                // An Expression without a result shows Function. Any other NaN
                                // cell without a result shows #Error!.
                                if (!found)
                                {
                                    if(anItem.CellType == InOutCellType.Expression)
                                    {
                                        e.Value = "Function";
                                    }
                                    else
                                    {
                                        e.Value = "#Error!";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached for items holding a number and having a type other than
                            // Manual or LiveLink, e.g. a Value or ImplicitFlow item.
                            if (DataGridView.IsCurrentCellInEditMode && DataGridView.CurrentRow.Index == e.RowIndex)
                            {
                                e.Value = anItem.CellExpression;
                            }
                            else
                            {
                                // A numeric cell prefers the calculated value and falls back to
                                // the item's own value, or to Function when that is NaN.
                                double val = 0;
                                ProcessItemId itId = ProcessItemId.New(CalcNode.Id, anItem.Id);
                                if (ExcelCellValues != null && ExcelCellValues.TryGetValue(itId, out val))
                                {
                                    if (!isError)
                                    {
                                        e.Value = Helpers.DoubleToString(val);
                                    }
                                    else
                                    {
                                        e.Value = "#Error!";
                                    }
                                }
                                else
                                {
                                    if (!isError)
                                    {
                                        if (!double.IsNaN(anItem.Value))
                                        {
                                            e.Value = Helpers.DoubleToString(anItem.Value);
                                        }
                                        else
                                        {
                                            e.Value = "Function";
                                        }
                                    }
                                    else
                                    {
                                        e.Value = "#Error!";
                                    }
                                }
                            }
                        }
                    }
                }

                //Unit
                else if (e.ColumnIndex == dgs.IndexOfColumn(UnitColumn))
                {
                    // The item's own unit is used only for Input and Cost; otherwise the entry's
                    // unit name is shown.
                    var aType = ProcessSpecificationType;
                    if (anItem.Unit.Length > 0)
                    {
                        if (aType == ProcessSpecificationType.Input || aType == ProcessSpecificationType.Cost)
                        {
                            e.Value = anItem.Unit;
                            return;
                        }
                    }
                    IEntry entry = Entries[anItem.EntryId];
                    if (entry != null)
                    {
                        e.Value = entry.UnitName;
                    }
                    else
                    {
                        e.Value = string.Empty;
                    }
                }

                //Color
                else if (e.ColumnIndex == dgs.IndexOfColumn(ColorColumn))
                {
                    IEntry entry = Entries[anItem.EntryId];
                    if (entry != null)
                    {
                        // ToArgb gives the integer the color cell receives; a missing entry is
                        // drawn red.
                        e.Value = entry.Color.ToArgb();
                    }
                    else
                    {
                        e.Value = Color.Red.ToArgb();
                    }
                }

                //Read Only
                else if (e.ColumnIndex == dgs.IndexOfColumn(ReadOnlyColumn))
                {
                    // 0 or 1 selects Empty or Locked in imageList3, which Init wires to
                    // MaterialColumn's right side through this column.
                    int val = 0;
                    IEntry entry = Entries[anItem.EntryId];
                    if (entry != null && entry.ReadOnly)
                    {
                        val = 1;
                    }
                    e.Value = val;
                }

                //LiveLink
                else if (e.ColumnIndex == dgs.IndexOfColumn(LiveLinkColumn))
                {
                    // Manual shows the side and LiveLink shows LL. Any other type shows the first
                    // letter of its name as a char, e.g. Expression shows 'E'.
                    if(anItem.CellType == InOutCellType.Manual)
                    {
                        if(side == SpecificationSides.Inputs)
                        {
                            e.Value = "In";
                        }
                        else
                        {
                            e.Value = "Out";
                        }
                    }
                    else if(anItem.CellType == InOutCellType.LiveLink)
                    {
                        e.Value = "LL";
                    }
                    else
                    {
                        char c = anItem.CellType.ToString()[0];
                        e.Value = c;
                    }
                }

                //Boundary
                else if (e.ColumnIndex == dgs.IndexOfColumn(BoundaryColumn))
                {
                    // The number indexes imageList2, whose designer keys are 1 Empty, 3
                    // Elementary, 5 ElementaryUnspecified and 6 Costs. Mixed wins outright.
                    // Otherwise each later check overrides the earlier ones, so NonElementary
                    // beats either Aware flag. Example: AwareOutput plus NonElementary gives 6,
                    // and a missing entry gives 1.
                    int val = 1;
                    IEntry entry = Entries[anItem.EntryId];
                    if (entry != null)
                    {
                        if( entry.Boundary.HasFlag(EntryBoundaries.Mixed))
                        {
                            val = 5;
                        }
                        else
                        {
                            if (entry.Boundary.HasFlag(EntryBoundaries.AwareInput))
                            {
                                val = 3;
                            }
                            if (entry.Boundary.HasFlag(EntryBoundaries.AwareOutput))
                            {
                                val = 3;
                            }
                            if (entry.Boundary.HasFlag(EntryBoundaries.NonElementary))
                            {
                                val = 6;
                            }
                        }
                    }
                    e.Value = imageList2.Images[val];
                }

                //Material Loss
                else if(e.ColumnIndex == dgs.IndexOfColumn(MaterialLossColumn))
                {
                    // In imageList2, 1 is the Empty image and 2 is the MaterialLoss image.
                    int val = 1;
                    if (anItem.MaterialLoss)
                    {
                        val = 2;
                    }
                    e.Value = imageList2.Images[val];
                }
                //Unknown
                else
                {
                    e.Value = string.Empty;
                }
            }
            else
            {
                // A row whose Tag is not an item shows empty text in every column.
                e.Value = string.Empty;
            }
        }

        /// <summary>
        /// Grid event entry; the work is in the protected CellValuePushed.
        /// </summary>
        protected void DataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            CellValuePushed(e);
        }

        /// <summary>
        /// Writes one edited cell back into the model. Only the Node, Variable, Alias and
        /// Coefficient columns are editable in the designer; edits to any other column, and rows
        /// outside the grid, are ignored here.
        /// </summary>
        protected void CellValuePushed(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 | e.RowIndex >= DataGridView.Rows.Count)
            {
                return;
            }

            InOutItemModel anItem = null;
            DataGridViewRow aRow = DataGridView.Rows[e.RowIndex];

            if (aRow.Tag != null && aRow.Tag is InOutItemModel)
            {
                anItem = aRow.Tag as InOutItemModel;

                //Node
                if (e.ColumnIndex == dgs.IndexOfColumn(NodeColumn))
                {
                    // guid receives the previous mapping for OldLinkGUID and stays null on paths
                    // that do not look it up.
                    ArrowId guid = null;
                    ArrowModel anArrow = null;

                    if (e.Value != null && anItem != null)
                    {
                        string name = string.Empty;
                        name = e.Value.ToString();
                        // The special strings are compared only after the arrow loop. A node whose
                        // name equals one of them is therefore taken as an arrow.
                        if (name == NotAssignedLink && Links.Count > 0)
                        {
                            name = Links[0].Name;
                        }

                        // Matching uses the source node name for inputs and the destination node
                        // name for outputs. The first match wins, so with duplicate names the
                        // later arrows cannot be picked here.
                        foreach (ArrowModel aModel in Links)
                        {
                            if (side == SpecificationSides.Inputs)
                            {
                                if (aModel.SourceNode.Name == name)
                                {
                                    anArrow = aModel;
                                    break;
                                }
                            }
                            else
                            {
                                if (aModel.DestinationNode.Name == name)
                                {
                                    anArrow = aModel;
                                    break;
                                }
                            }
                        }

                        if (anArrow != null)
                        {
                            // The previous arrow id is captured before the overwrite so listeners
                            // get it as OldLinkGUID. It stays null when the item had no mapping.
                            if (!specification.Interface.ItemArrows.TryGetValue(anItem.Id, out guid))
                            {
                                guid = null;
                            }
                            // ItemArrows and LinkGroupId are updated together and must stay in
                            // step.
                            specification.Interface.ItemArrows[anItem.Id] = anArrow.Id;
                            anItem.LinkGroupId = anArrow.Id;
                        }
                        else if (name == HiddenInput || name == HiddenOutput || name == AllArrows)
                        {
                            if (!specification.Interface.ItemArrows.TryGetValue(anItem.Id, out guid))
                            {
                                guid = null;
                            }
                            if (name == HiddenInput)
                            {
                                specification.Interface.ItemArrows[anItem.Id] = specification.Interface.HiddenInputLink;
                                anItem.LinkGroupId = specification.Interface.HiddenInputLink;
                            }
                            else if (name == HiddenOutput)
                            {
                                specification.Interface.ItemArrows[anItem.Id] = specification.Interface.HiddenOutputLink;
                                anItem.LinkGroupId = specification.Interface.HiddenOutputLink;
                            }
                            else
                            {
                                specification.Interface.ItemArrows[anItem.Id] = specification.Interface.AllArrows;
                                anItem.LinkGroupId = specification.Interface.AllArrows;
                            }
                        }
                        else
                        {
                            // An unmatched name leaves the mapping untouched. The cell shows Not
                            // Assigned, yet Changed still fires with LinkUpdated.
                            e.Value = NotAssignedLink;
                        }
                    }
                    else
                    {
                        // A null value also shows Not Assigned and leaves the mapping alone.
                        e.Value = NotAssignedLink;
                    }

                    // OldLinkGUID is null whenever the mapping was not read, e.g. for an unmatched
                    // name.
                    if (Changed != null)
                    {
                        var eventArgs = new InOutEventArgs(side, anItem, NodeUpdateModes.LinkUpdated);
                        eventArgs.OldLinkGUID = guid;
                        Changed(this, eventArgs);
                    }
                }

                //Variable
                else if (e.ColumnIndex == dgs.IndexOfColumn(VariableColumn))
                {
                    // ExcelVariableLeave renames with different checks, DataSet.ExistsID and an
                    // optional arrow mapping, so a change to the rename rules has to be made in
                    // both places.
                    string oldID = anItem.Id;

                    string newId = string.Empty;
                    // A non-string or blank entry gets a generated name based on the side prefix.
                    if (e.Value == null || !(e.Value is string))
                    {
                        newId = MakeUnique(defaultPrefix, anItem.Id);
                    }
                    else
                    {
                        string candStr = (string)e.Value;
                        candStr = candStr.Trim();
                        if (candStr.Length < 1)
                        {
                            newId = MakeUnique(defaultPrefix, anItem.Id);
                        }
                        else
                        {
                            newId = candStr;
                        }
                    }

                    // A rename happens only when the old id is a key, the new id is free and the
                    // item has an arrow mapping. Renaming to the current id changes nothing
                    // because that key already exists.
                    if (items.ContainsKey(oldID) && !items.ContainsKey(newId))
                    {
                        ArrowId guid;
                        if (specification.Interface.ItemArrows.TryGetValue(anItem.Id, out guid))
                        {
                            // Id is read back after assignment, so both dictionaries are keyed by
                            // whatever Id holds. Both the items key and the ItemArrows key move to
                            // the new id.
                            anItem.Id = newId;
                            newId = anItem.Id;
                            items.Remove(oldID);
                            items[newId] = anItem;
                            specification.Interface.ItemArrows.Remove(oldID);
                            specification.Interface.ItemArrows[newId] = guid;
                            // Each outcome writes an id to the variable box: the new one on
                            // success, otherwise the old one.
                            textBoxExcelVariable.Text = anItem.Id;
                        }
                        else
                        {
                            textBoxExcelVariable.Text = oldID;
                        }
                    }
                    else
                    {
                        textBoxExcelVariable.Text = oldID;
                    }
                }

                //Alias
                else if (e.ColumnIndex == dgs.IndexOfColumn(AliasColumn))
                {
                    // A non-blank alias is made into a valid identifier with WF as fallback
                    // prefix. A blank one is stored as empty.
                    string candName = e.Value.ToString().Trim();
                    if (candName.Length > 0)
                    {
                        bool isDefaultIdentifier;
                        candName = Helpers.CreateValidIdentifier(candName, "WF", out isDefaultIdentifier);
                    }
                    anItem.Alias = candName;
                }

                //Value
                else if (e.ColumnIndex == dgs.IndexOfColumn(CoefficientColumn))
                {
                    // A null cell value is read as the text 0.
                    string anExpression = "0";
                    if (e.Value != null)
                    {
                        anExpression = e.Value.ToString();
                    }

                    // For types other than Input and Cost the text goes through UpdateExpression,
                    // which works on the selected row rather than on e.RowIndex.
                    if (ProcessSpecificationType != ProcessSpecificationType.Input && ProcessSpecificationType != ProcessSpecificationType.Cost)
                    {
                        UpdateExpression(anExpression, false);
                    }
                    else
                    {
                        double inVal = 0;
                        double outVal = 0;
                        // Stays NoUnitSystem unless parsing runs, which routes the code to the
                        // plain-number fallback below.
                        UnitResult uresult = UnitResult.NoUnitSystem;
                        if (unitConverter != null)
                        {
                            IEntry anEntry = Entries[anItem.EntryId];
                            if (anEntry != null)
                            {
                                string unitString = string.Empty;
                                DataGridViewCell unit = aRow.Cells[dgs.IndexOfColumn(UnitColumn)];
                                if (unit != null && unit.Value != null)
                                {
                                    unitString = unit.Value.ToString();
                                }
                                string output = anEntry.UnitName;
                                string parsedUnit;
                                double factor;
                                // The unit typed in the cell text is parsed against the unit shown
                                // in the row and converted to the entry's unit. On success the
                                // parsed unit is written back to the Unit cell and to the item.
                                uresult = unitConverter.ParseUnitString(anExpression, unitString, output, out inVal, out outVal, out parsedUnit, out factor);
                                // On a Locked specification a successful parse leaves the item
                                // untouched, and because uresult is OK the fallback is skipped
                                // too; the cell still receives the formatted typed number.
                                if (uresult == UnitResult.OK && !specification.Locked)
                                {
                                    anItem.Value = inVal;
                                    if (unit != null)
                                    {
                                        unit.Value = parsedUnit;
                                    }
                                    // InvalidateCell makes the grid redraw the Unit cell through
                                    // CellValueNeeded.
                                    DataGridView.InvalidateCell(unit);
                                    anItem.Unit = parsedUnit;
                                }
                            }

                        }

                        // When there is no converter, no entry or no parse result, the unit is
                        // cleared and the text is read as a plain number using the current
                        // culture. Unparsable text becomes 0, and the Unit cell falls back to the
                        // entry's unit.
                        if (uresult != UnitResult.OK)
                        {
                            anItem.Unit = string.Empty;
                            anItem.Value = 0;
                            try
                            {
                                if(!double.TryParse(anExpression, out inVal))
                                {
                                    inVal = 0;
                                }
                            }
                            catch
                            {
                                inVal = 0;
                            }
                            outVal = inVal;
                            anItem.Value = outVal;

                            IEntry anEntry = Entries[anItem.EntryId];
                            if (anEntry != null)
                            {
                                var anUnitCell = aRow.Cells[dgs.IndexOfColumn(UnitColumn)];
                                anUnitCell.Value = anEntry.UnitName;
                                DataGridView.InvalidateCell(anUnitCell);
                            }
                        }
                        // A parsed value is stored as typed, together with its unit. On the
                        // fallback path inVal and outVal are equal.
                        string str = Helpers.DoubleToString(inVal);
                        e.Value = str;
                        // The open editor would otherwise keep the raw typed text instead of the
                        // normalized number.
                        if (DataGridView.EditingControl != null)
                        {
                            DataGridView.EditingControl.Text = str;
                        }

                        // The formula bar shows CellExpression, which this path does not change.
                        textBoxExcelCell.Text = anItem.CellExpression;
                        // On the last row focus moves to the variable box instead of wrapping in
                        // the grid.
                        if (e.RowIndex == DataGridView.RowCount - 1)
                        {
                            textBoxExcelVariable.Focus();
                        }
                    }
                }
            }
        }

        #region Button Actions

        private void InsertItemButtonClick(object sender, EventArgs e)
        {
            // A direct click inserts only when the button has no drop-down items.
            if (InsertItemButton.DropDownItems.Count < 1)
            {
                InsertItemButton.Visible = false;
                InsertItemButton.Visible = true;
                Insert();
            }
        }


        /// <summary>
        /// The list order is whatever the ConcurrentBag yields, not the Entries order. Returns null
        /// when the dialog is cancelled.
        /// </summary>
        public IEntry SearchMaterialDialog(MaterialFilter filter)
        {
            IEntry sel = null;
            // The dialog is seeded with the MRU entries, and its list is cleared before the
            // filtered entries go in.
            DialogSearchEntry searchEntry = new DialogSearchEntry(Entries.MruEntries);
            searchEntry.ListView.Items.Clear();
            ConcurrentBag<IEntry> matchingEntries = new ConcurrentBag<IEntry>();
            // Each entry is tested with filter.ValidMaterial on this thread; the bag only collects
            // the matches.
            for (int g = 0; g < this.Entries.Count; g++)
            {
                IEntry aEntry = this.Entries[g];
                if (filter.ValidMaterial(aEntry))
                {
                    matchingEntries.Add(aEntry);
                }
            };
            foreach (IEntry aEntry in matchingEntries)
            {
                MaterialListViewItem materialItem = new MaterialListViewItem();
                materialItem.Material = aEntry;
                searchEntry.ListView.Items.Add(materialItem);
            }
            if (searchEntry.ShowDialog() == DialogResult.OK)
            {
                sel = searchEntry.SelectedMaterial;
            }

            return sel;
        }

        protected virtual void Insert()
        {
            // Nothing is offered without links, the same rule CheckButtons applies to the Insert
            // button; CheckButtons runs either way.
            if (Entries != null && Links != null && Links.Count > 0)
            {
                var filter = new MaterialFilter();
                IEntry mat = SearchMaterialDialog(filter);
                // A cancelled dialog yields null, which InsertEntry ignores.
                InsertEntry(mat);
            }

            CheckButtons();
        }

        /// <summary>
        /// The target arrow is the selected row's arrow, else the first link, else All Nodes. The
        /// entry is inserted only if that id is one of this side's links or one of the three
        /// special ids.
        /// </summary>
        private void InsertEntry(IEntry mat)
        {
            if (mat != null)
            {
                // Finish editing for the sake of going through 
                // CellValuePushed before attempting to update the table.
                // This is essential to avoid exceptions.
                DataGridView.EndEdit();

                ArrowId itemGuid = null;
                // The selected row's mapping becomes the target; an unmapped selected row leaves
                // itemGuid null.
                if (DataGridView.SelectedRows.Count > 0)
                {
                    InOutItemModel anItem = null;
                    DataGridViewRow aRow = DataGridView.Rows[DataGridView.SelectedRows[0].Index];
                    if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
                    {
                        anItem = aRow.Tag as InOutItemModel;
                        if (!specification.Interface.ItemArrows.TryGetValue(anItem.Id, out itemGuid))
                        {
                            itemGuid = null;
                        }
                    }
                }
                else if (Links.Count > 0)
                {
                    // The All Nodes fallback below is reached only with no selection and no links,
                    // which the MRU path can produce because InsertMaterialClick calls InsertEntry
                    // without a link check.
                    itemGuid = Links[0].Id;
                }
                else
                {
                    itemGuid = specification.Interface.AllArrows;
                }

                bool found = false;
                found = FindArrow(itemGuid) != null;
                if (!found)
                {
                    if (itemGuid == specification.Interface.HiddenInputLink)
                    {
                        found = true;
                    }
                    else if (itemGuid == specification.Interface.HiddenOutputLink)
                    {
                        found = true;
                    }
                    else if (itemGuid == specification.Interface.AllArrows)
                    {
                        found = true;
                    }
                }

                if (found)
                {
                    InsertEntryAndArrow(mat, itemGuid);
                }
            }
        }

        /// <summary>
        /// A new item starts as Manual with value 0 and no expression. It goes into the data set
        /// and into ItemArrows under the same id. The new row is selected, and the current cell is
        /// the coefficient for Input and Cost, otherwise the material cell.
        /// </summary>
        private void InsertEntryAndArrow(IEntry entry, ArrowId arrowId)
        {
            var newItem = new InOutItemModel(MakeUnique(defaultPrefix, null),                           //Data
                                        entry.Id,
                                        0,
                                        string.Empty,
                                        string.Empty,
                                        false,
                                        InOutCellType.Manual,
                                        String.Empty,
                                        arrowId,
                                        new ComponentItemModel[0],
                                        new PropertyItemModel[0]);

            specification.DataSet.Add(newItem, side);
            specification.Interface.ItemArrows[newItem.Id] = arrowId;

            // The row is appended at the end, so its position can differ from where CreateRows
            // places the same item on a later rebuild.
            int idx = DataGridView.Rows.Add();
            DataGridViewRow dataRow = DataGridView.Rows[idx];
            dataRow.Tag = newItem;
            dataRow.Selected = true;
            if (specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Input || specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Cost)
            {
                DataGridView.CurrentCell = dataRow.Cells[dgs.IndexOfColumn(CoefficientColumn)];
            }
            else
            {
                DataGridView.CurrentCell = dataRow.Cells[dgs.IndexOfColumn(MaterialColumn)];
            }
            // Called directly so the formula bar shows the new row at once.
            DataGridViewSelectionChanged();

            if (Changed != null)
            {
                var eventArgs = new InOutEventArgs(side, newItem, NodeUpdateModes.Inserted);
                Changed(this, eventArgs);
            }
        }

        private void RemoveItemButton_Click(object sender, EventArgs e)
        {
            Remove();
        }

        protected virtual void Remove()
        {
            // Acts on the first selected row; with MultiSelect off in the designer there is at
            // most one.
            if (DataGridView.SelectedRows.Count > 0)
            {
                int idx = DataGridView.SelectedRows[0].Index;
                Remove(idx);
            }
        }

        private void Remove(int rowIndex)
        {
            InOutItemModel anItem = null;
            // rowIndex comes from SelectedRows, so it refers to an existing row.
            DataGridViewRow aRow = DataGridView.Rows[rowIndex];
            if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
            {
                anItem = aRow.Tag as InOutItemModel;
                if (anItem != null)
                {
                    // Changed fires before removal so handlers can still read the item's arrow
                    // mapping.
                    if (Changed != null)
                    {
                        var eventArgs = new InOutEventArgs(side, anItem, NodeUpdateModes.Removed);
                        Changed(this, eventArgs);
                    }

                    // The item leaves both the arrow map and the items dictionary, then the grid
                    // row goes. The first remaining row is then selected.
                    specification.Interface.ItemArrows.Remove(anItem.Id);
                    items.Remove(anItem.Id);

                    DataGridView.Rows.RemoveAt(rowIndex);
                    if (DataGridView.Rows.Count > 0)
                    {
                        DataGridView.Rows[0].Selected = true;
                    }
                }
            }
            // Refreshes or clears the formula bar for the new selection and updates the buttons,
            // also when nothing was removed.
            DataGridViewSelectionChanged();
            CheckButtons();
        }
        /// <summary>
        /// Commits any pending formula-bar text before the grid's own edit, so a focused text box
        /// is not lost.
        /// </summary>
        public void EndEdit()
        {
            if (textBoxExcelCell.Focused)
            {
                ExcelCellLeave(false);
            }
            if (textBoxExcelVariable.Focused)
            {
                ExcelVariableLeave(false);
            }
            DataGridView.EndEdit();
        }

        private void ComponentsButton_Click(object sender, EventArgs e)
        {
            // Acts on the first selected row only; with nothing selected it returns.
            if (DataGridView.SelectedRows.Count < 1)
            {
                return;
            }
            int idx = DataGridView.SelectedRows[0].Index;
            InOutItemModel anItem = null;
            DataGridViewRow aRow = DataGridView.Rows[idx];
            if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
            {
                anItem = aRow.Tag as InOutItemModel;
                // Generic entries are looked up first in a fresh GenericEntryCollection, with the
                // panel's Entries as fallback.
                var genericEntries = new GenericEntryCollection();
                IEntry entry = genericEntries[anItem.EntryId];
                if (entry != null)
                {
                    EditComponents(anItem, entry);
                }
                else
                {
                    entry = Entries[anItem.EntryId];
                    if (entry != null)
                    {
                        EditComponents(anItem, entry);
                    }
                }
            }
        }

        private void PropertiesButton_Click(object sender, EventArgs e)
        {
            if (DataGridView.SelectedRows.Count < 1)
            {
                return;
            }
            int idx = DataGridView.SelectedRows[0].Index;
            InOutItemModel anItem = null;
            DataGridViewRow aRow = DataGridView.Rows[idx];
            if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
            {
                anItem = aRow.Tag as InOutItemModel;
                IEntry entry = Entries[anItem.EntryId];
                // Generic entries get no local properties dialog; the options menu also disables
                // this item for them.
                if (entry != null && !(entry is GenericEntry))
                {
                    DialogPropertiesComponents aDialog = new DialogPropertiesComponents();
                    aDialog.EditProperties(Entries, Properties, anItem, entry);
                }
            }
        }

        private void EditComponents(InOutItemModel item, IEntry entry)
        {
            DialogPropertiesComponents aDialog = new DialogPropertiesComponents();
            aDialog.EditComponents(Entries, item, entry);
        }

        /// <summary>
        /// Rebuilds the drop-down on every opening: CreateMruMenu fills the MRU and search items,
        /// then AddKnownFlows appends the known-flows item. The enabled argument is false here but
        /// true in the context menu.
        /// </summary>
        private void InsertItemButton_DropDownOpening(object sender, EventArgs e)
        {
            bool enabled = false;
            InsertItemButton.DropDown.Tag = InsertItemButton;
            HelperFunctions.CreateMruMenu(Capabilities, Entries.MruEntries, InsertItemButton.DropDownItems, EntryImageList, 1, InsertMaterialClick, SearchMaterialClick, enabled, 4);
            AddKnownFlows();
        }

        /// <summary>
        /// The separator is added only after existing menu items. The known-flows item is shown
        /// whenever the menu has other items or a flow is missing, and it is enabled only when at
        /// least one flow is not yet present.
        /// </summary>
        private void AddKnownFlows()
        {
            // Counted before anything is added, so the separator and the known-flows item depend
            // only on what CreateMruMenu produced.
            int c = InsertItemButton.DropDownItems.Count;
            if (c > 0)
            {
                InsertItemButton.DropDownItems.Add("-");
            }
            bool add = false;
            foreach (KeyValuePair<ArrowEntry, double> aPair in MyKnowFlows)
            {
                if (FindItem(aPair.Key) == null)
                {
                    add = true;
                    break;
                }
            }
            if (c > 0 || add)
            {
                var aMenuItem = new ToolStripMenuItem("Insert Known Flows");
                aMenuItem.Enabled = add;
                if (add)
                {
                    aMenuItem.Click += InsertKnownFlows;
                }
                InsertItemButton.DropDownItems.Add(aMenuItem);
            }
        }

        /// <summary>
        /// Ends edits first. Flows already present are skipped, and so are flows whose entry is not
        /// in Entries. Each insert selects its new row.
        /// </summary>
        private void InsertKnownFlows(object sender, EventArgs e)
        {
            this.EndEdit();
            foreach (KeyValuePair<ArrowEntry, double> aPair in MyKnowFlows)
            {
                if (FindItem(aPair.Key) == null)
                {
                    IEntry entry = Entries[aPair.Key.EntryId];
                    if (entry != null)
                    {
                        // Each insert also raises Changed with Inserted and selects its new row,
                        // so the formula bar ends on the last inserted flow.
                        InsertEntryAndArrow(entry, aPair.Key.ArrowId);
                    }
                }
            }

            CheckButtons();
        }

        /// <summary>
        /// Matches on both entry id and mapped arrow id. The same entry on another arrow does not
        /// count.
        /// </summary>
        private InOutItemModel FindItem(ArrowEntry arrowEntry)
        {
            InOutItemModel item = null;
            foreach (InOutItemModel anItem in items.Values)
            {
                ArrowId aMappedarrowid; 
                if (anItem.EntryId == arrowEntry.EntryId && specification.Interface.ItemArrows.TryGetValue(anItem.Id, out aMappedarrowid) && aMappedarrowid == arrowEntry.ArrowId )
                {
                    item = anItem;
                    break;
                }
            }
            return item;
        }

        private void SearchMaterialClick(object sender, EventArgs e)
        {
            Insert();
        }

        private void InsertMaterialClick(object sender, EventArgs e)
        {
            // MRU menu items carry an MruEntry in Tag; its id is looked up again in Entries, so an
            // entry no longer present does nothing.
            if (sender != null && sender is ToolStripMenuItem)
            {
                ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
                if (menuItem.Tag != null && menuItem.Tag is Entries.MruEntry)
                {
                    IEntry mat = Entries[(menuItem.Tag as Entries.MruEntry).Id];
                    if (mat != null)
                    {
                        // The entry is recorded in the MRU list before it is inserted.
                        Entries.MruEntries.Add(mat);
                        InsertEntry(mat);
                        CheckButtons();
                    }
                }
            }
        }

        #endregion Button Actions

        #region Toolstrip actions

        private void contextMenuStripPanel_Opening(object sender, CancelEventArgs e)
        {
            // The Insert Item submenu is rebuilt on each opening from the MRU list, with its items
            // enabled.
            HelperFunctions.CreateMruMenu(Capabilities, Entries.MruEntries, insertToolStripMenuItem.DropDownItems, EntryImageList, 1, InsertMaterialClick, SearchMaterialClick, true, 4);
            bool haveItem = false;
            bool haveInitialGuess = false;
            bool haveDataEntryUnits = false;
            if (DataGridView.SelectedRows.Count > 0)
            {
                int idx = DataGridView.SelectedRows[0].Index;
                InOutItemModel anItem = null;
                DataGridViewRow aRow = DataGridView.Rows[idx];
                if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
                {
                    haveItem = true;
                    anItem = aRow.Tag as InOutItemModel;
                    IEntry entry = Entries[anItem.EntryId];
                    if (entry != null && !(entry is IGenericEntry))
                    {
                        // Checked mirrors ImplicitFlow. Generic entries never offer this option.
                        initialGuessToolStripMenuItem.Checked = anItem.CellType == InOutCellType.ImplicitFlow;
                        haveInitialGuess = true;
                        // AddDataEntryUnits fills units only while the formula bar has focus;
                        // otherwise the submenu is emptied and disabled below.
                        haveDataEntryUnits = AddDataEntryUnits(entry, insertDataEntryUnitToolStripMenuItem.DropDown.Items);
                    }
                }
            }
            removeToolStripMenuItem.Enabled = haveItem;
            insertDataEntryUnitToolStripMenuItem.Enabled = haveDataEntryUnits;
            if (!haveDataEntryUnits)
            {
                insertDataEntryUnitToolStripMenuItem.DropDownItems.Clear();
            }
            initialGuessToolStripMenuItem.Enabled = haveInitialGuess;
        }

        /// <summary>
        /// Refreshes the options menu from the selected row on each opening. The three extension
        /// items are visible only when Capabilities is above NoExtension, and without a selected
        /// item material loss and component editing are disabled.
        /// </summary>
        private void toolStripDropDownButton1_DropDownOpening(object sender, EventArgs e)
        {
            bool compositionVisible = Capabilities > ExtensionType.NoExtension;
            bool localProperties = Capabilities > ExtensionType.NoExtension;
            bool lossVisible = Capabilities > ExtensionType.NoExtension;

            bool haveDataEntryUnits = false;
            bool lossEnabled = false;
            bool haveItemSelected = false;
            if (DataGridView.SelectedRows.Count > 0)
            {
                int idx = DataGridView.SelectedRows[0].Index;
                InOutItemModel anItem = null;
                DataGridViewRow aRow = DataGridView.Rows[idx];
                if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
                {
                    anItem = aRow.Tag as InOutItemModel;
                    IEntry entry = null;

                    if (anItem != null)
                    {
                        entry = Entries[anItem.EntryId];
                    }
                    if (anItem != null && entry != null)
                    {
                        bool generic = entry is GenericEntry;
                        if (!generic)
                        {
                            initialGuessTearingToolStripMenuItem.Checked = anItem.CellType == InOutCellType.ImplicitFlow;
                        }
                        else
                        {
                            initialGuessTearingToolStripMenuItem.Enabled = false;
                        }

                        haveItemSelected = true;
                        // Material loss can be enabled only on the output side.
                        lossEnabled = side == SpecificationSides.Outputs;
                        if (generic)
                        {
                            editComponentsToolStripMenuItem.Text = "Edit Generic Entry Components...";
                        }
                        else
                        {
                            editComponentsToolStripMenuItem.Text = "Edit Components...";
                        }
                        editLocalPropertiesToolStripMenuItem.Enabled = !generic;
                        materialLossToolStripMenuItem.Checked = anItem.MaterialLoss && lossEnabled;
                        // Unit items appear here only while the formula bar has focus, the same
                        // rule as in the context menu.
                        haveDataEntryUnits = AddDataEntryUnits(entry, dataEntryUnitToolStripMenuItem.DropDown.Items);
                    }
                }
            }

            materialLossToolStripMenuItem.Enabled = lossEnabled;
            editComponentsToolStripMenuItem.Enabled = haveItemSelected;
            if (!haveDataEntryUnits)
            {
                dataEntryUnitToolStripMenuItem.DropDown.Items.Clear();
                dataEntryUnitToolStripMenuItem.Enabled = false;
            }
            editComponentsToolStripMenuItem.Visible = compositionVisible;
            editLocalPropertiesToolStripMenuItem.Visible = localProperties;
            materialLossToolStripMenuItem.Visible = lossVisible;
        }

        private bool AddDataEntryUnits(IEntry entry, ToolStripItemCollection menuItems)
        {
            bool haveUnits = false;
            // The target collection is cleared first, so a call that offers nothing leaves an
            // empty menu.
            menuItems.Clear();
            // Units are offered only while the formula bar has focus and the entry has a unit
            // name. The result is true whenever the converter returns units, even if every one is
            // skipped for lacking a symbol.
            if (unitConverter != null && entry != null && textBoxExcelCell.Focused && entry.UnitName.Length > 0)
            {
                var units = unitConverter.DataEntryUnits(entry.UnitName);
                if (units.Length > 0)
                {
                    foreach (IUnitEntry unit in units)
                    {
                        if (unit.DefaultSymbol.Length > 0)
                        {
                            // The entry's own unit is labelled default and shown in dark blue.
                            bool matchingSys = unit.DefaultSymbol == entry.UnitName;

                            string name;
                            if (!matchingSys)
                            {
                                // Example: a unit with symbol kg and name Kilogram gives kg -
                                // Kilogram, and on an entry whose unit name is kg it gives kg -
                                // Kilogram (default).
                                name = unit.DefaultSymbol + " - " + unit.Name;
                            }
                            else
                            {
                                name = unit.DefaultSymbol + " - " + unit.Name + " (default)";
                            }

                            ToolStripMenuItem item = new ToolStripMenuItem(name);
                            item.Tag = unit;
                            // Each item carries its IUnitEntry in Tag for insertUnit_Click.
                            item.Click += insertUnit_Click;
                            if (matchingSys)
                            {
                                item.ForeColor = Color.DarkBlue;
                            }
                            menuItems.Add(item);
                        }
                    }
                    haveUnits = true;
                }
            }
            return haveUnits;
        }

        private void insertUnit_Click(object sender, EventArgs e)
        {
            if (DataGridView.SelectedRows.Count >= 0)
            {
                if (sender != null && sender is ToolStripMenuItem)
                {
                    object tag = (sender as ToolStripMenuItem).Tag;
                    if (tag != null && tag is IUnitEntry)
                    {
                        IUnitEntry unit = tag as IUnitEntry;
                        // Appends the symbol to the formula text, e.g. "12" becomes "12 kg".
                        if (textBoxExcelCell.Focused)
                        {
                            string expression = textBoxExcelCell.Text;
                            textBoxExcelCell.Text = expression + " " + unit.DefaultSymbol;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends the edit first so a pending value is committed. Switching to ImplicitFlow seeds a
        /// NaN value with 0. Switching back turns the current number into a plain value expression.
        /// </summary>
        private void initialGuessTearingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DataGridView.SelectedRows.Count > 0)
            {
                DataGridView.EndEdit();

                int idx = DataGridView.SelectedRows[0].Index;
                InOutItemModel anItem = null;
                DataGridViewRow aRow = DataGridView.Rows[idx];
                if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
                {
                    anItem = aRow.Tag as InOutItemModel;
                    if (anItem.CellType != InOutCellType.ImplicitFlow)
                    {
                        if (double.IsNaN(anItem.Value))
                        {
                            anItem.CellExpression = "0";
                            anItem.Value = 0;
                        }
                        anItem.CellType = InOutCellType.ImplicitFlow;
                    }
                    else
                    {
                        anItem.CellType = InOutCellType.Value;
                        anItem.CellExpression = Helpers.DoubleToString(anItem.Value);
                    }
                    // InvalidateRow makes the grid fetch the row again, so the type column and
                    // flow cell show the new state.
                    DataGridView.InvalidateRow(idx);
                }
            }
        }

        private void materialLossToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DataGridView.SelectedRows.Count >= 0)
            {
                int idx = DataGridView.SelectedRows[0].Index;
                InOutItemModel anItem = null;
                DataGridViewRow aRow = DataGridView.Rows[idx];
                if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
                {
                    anItem = aRow.Tag as InOutItemModel;
                    IEntry entry = null;
                    if (anItem != null)
                    {
                        entry = Entries[anItem.EntryId];
                    }
                    if (anItem != null && entry != null)
                    {
                        // Only outputs can toggle material loss; inputs are always forced to
                        // false.
                        if (side == SpecificationSides.Outputs)
                        {
                            anItem.MaterialLoss = !anItem.MaterialLoss;
                        }
                        else
                        {
                            anItem.MaterialLoss = false;
                        }
                        DataGridView.InvalidateRow(idx);
                    }
                }
            }
        }

        private void checkProcessForCalculationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the data set's flag; nothing in the grid is redrawn.
            specification.DataSet.CheckProcessForCalculation = !specification.DataSet.CheckProcessForCalculation;
        }

        private void logDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passes the inverse of the current LogDetails to EnableLogDetails.
            specification.Interface.EnableLogDetails(!specification.Interface.LogDetails);
        }
        #endregion Toolstrip actions

        #region ExcelCell

        /// <summary>
        /// Leaving the formula box commits its text to the selected row.
        /// </summary>
        private void toolStripTextBoxExcelCell_Leave(object sender, EventArgs e)
        {
            ExcelCellLeave(false);
        }

        private void ExcelCellLeave(bool escape)
        {
            // The text is trimmed, so a box holding only spaces counts as empty and resets the
            // item to Manual.
            string anExpression = textBoxExcelCell.Text.Trim();

            UpdateExpression(anExpression, escape);
        }

        /// <summary>
        /// With escape set, the box is refilled from the stored expression and the item is not
        /// changed.
        /// </summary>
        private void UpdateExpression(string expression, bool escape)
        {
            if (DataGridView.SelectedRows.Count > 0)
            {
                int idx = DataGridView.SelectedRows[0].Index;
                InOutItemModel anItem = null;
                DataGridViewRow aRow = DataGridView.Rows[idx];
                if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
                {
                    anItem = aRow.Tag as InOutItemModel;
                    if (!escape)
                    {
                        // Empty text and the two placeholder words reset the item to Manual with a
                        // NaN value.
                        if (expression.Length < 1 || expression == "Inflow" || expression == "Outflow")
                        {
                            anItem.CellExpression = string.Empty;
                            anItem.CellType = InOutCellType.Manual;
                            anItem.Value = double.NaN;
                        }
                        else if (expression.StartsWith("="))
                        {
                            anItem.CellExpression = expression;
                            anItem.CellType = InOutCellType.Expression;
                            anItem.Value = double.NaN;
                        }
                        else
                        {
                            // Anything else is a number, possibly with a unit, handled by
                            // UpdateManualFlow.
                            UpdateManualFlow(anItem, expression);
                        }
                    }
                    else
                    {
                        textBoxExcelCell.Text = anItem.CellExpression;
                    }

                    DataGridView.InvalidateRow(aRow.Index);
                }
            }
        }


        /// <summary>
        /// Parses a typed flow with a unit. The unit string passed is empty, so the text must carry
        /// its own unit, and the stored Value is converted to the entry's unit. ImplicitFlow and
        /// Manual types are kept; any other type becomes Manual.
        /// </summary>
        private void UpdateManualFlow(InOutItemModel item, string valstr)
        {
            double inVal = 0;
            double outVal = 0;
            UnitResult uresult = UnitResult.NoUnitSystem;
            if (unitConverter != null)
            {
                IEntry anEntry = Entries[item.EntryId];
                if (anEntry != null)
                {
                    string unitString = string.Empty;
                    string output = anEntry.UnitName;
                    string parsedUnit;
                    double factor;
                    // Unlike the coefficient path in CellValuePushed, which keeps the typed inVal,
                    // this path stores the converted outVal.
                    uresult = unitConverter.ParseUnitString(valstr, unitString, output, out inVal, out outVal, out parsedUnit, out factor);
                    // If the specification is Locked and parsing succeeds, the item is left
                    // unchanged and the fallback below does not run.
                    if (uresult == UnitResult.OK && !specification.Locked)
                    {
                        item.CellExpression = valstr;
                        item.Value = outVal;
                        if (item.CellType != InOutCellType.ImplicitFlow && item.CellType != InOutCellType.Manual)
                        {
                            item.CellType = InOutCellType.Manual;
                        }
                    }
                }

            }

            if (uresult != UnitResult.OK)
            {
                item.CellExpression = valstr;
                if (item.CellType != InOutCellType.ImplicitFlow && item.CellType != InOutCellType.Manual)
                {
                    item.CellType = InOutCellType.Manual;
                }
                double val;
                // Uses the current culture. Non-numeric text becomes an expression, e.g. "a+b" is
                // stored as " = a+b" with a NaN value, while "12" is stored as 12.
                if (double.TryParse(valstr, out val))
                {
                    item.Value = val;
                }
                else
                {
                    item.CellExpression = " = " + valstr;
                    item.CellType = InOutCellType.Expression;
                    item.Value = double.NaN;
                }
            }
        }

        private void toolStripTextBoxExcelCell_Enter(object sender, EventArgs e)
        {
            ExcelEnter();
        }
        /// <summary>
        /// Loads the selected row's id and expression into the two boxes; called when either box
        /// gets focus and after each key commit.
        /// </summary>
        private void ExcelEnter()
        {
            if (DataGridView.SelectedRows.Count > 0)
            {
                int idx = DataGridView.SelectedRows[0].Index;
                InOutItemModel anItem = null;
                DataGridViewRow aRow = DataGridView.Rows[idx];
                if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
                {
                    anItem = aRow.Tag as InOutItemModel;
                    textBoxExcelVariable.Text = anItem.Id;
                    textBoxExcelCell.Text = anItem.CellExpression;
                }
            }
        }

        private void toolStripTextBoxExcelCell_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter, Tab and Escape are swallowed here so the boxes do not act on them; KeyDown
            // does the work.
            if (e.KeyChar == '\r' || e.KeyChar == '\t' || e.KeyChar == (char)27)
            {
                e.Handled = true;
            }
        }

        private void toolStripTextBoxExcelCell_KeyDown(object sender, KeyEventArgs e)
        {
            // Commits, moves on, reloads both boxes from the row that is now selected and selects
            // all for overwriting.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                e.Handled = true;
                ExcelCellLeave(false);
                SelectNext(e.KeyCode, textBoxExcelCell, textBoxExcelVariable);
                ExcelEnter();
                textBoxExcelCell.SelectAll();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Escape refills the box from the stored expression, discarding the typed text,
                // and stays on the same row.
                ExcelCellLeave(true);
                ExcelEnter();
                textBoxExcelCell.SelectAll();
            }
        }

        /// <summary>
        /// Tab from the formula cell commits and moves to the next row before focusing the variable
        /// box. Tab from the variable box only moves focus within the same row. Enter always moves
        /// to the next row.
        /// </summary>
        private void SelectNext(Keys keyCode, Control textBox, Control nextTextBox)
        {
            if (keyCode == Keys.Tab)
            {
                if (textBox == textBoxExcelCell)
                {
                    ExcelCellLeave(false);
                    SelectNextRow();
                }
                nextTextBox.Focus();
            }
            else
            {
                SelectNextRow();
            }
        }

        /// <summary>
        /// Wraps to the first row. Example: with three rows, the selection moves from row 2 to row
        /// 0.
        /// </summary>
        private void SelectNextRow()
        {
            if (DataGridView.SelectedRows.Count > 0)
            {
                int idx = DataGridView.SelectedRows[0].Index;
                if (idx < DataGridView.RowCount - 1)
                {
                    idx++;
                }
                else
                {
                    idx = 0;
                }

                // The selection change raises SelectionChanged, which refreshes the formula bar
                // from the new row.
                DataGridView.ClearSelection();
                DataGridView.Rows[idx].Selected = true;
            }
        }

        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewSelectionChanged();
        }

        /// <summary>
        /// Copies the selected row's expression and id into the formula bar and enables it; with no
        /// selection both boxes are cleared and disabled.
        /// </summary>
        private void DataGridViewSelectionChanged()
        {
            if (DataGridView.SelectedRows.Count > 0)
            {
                int idx = DataGridView.SelectedRows[0].Index;
                InOutItemModel anItem = null;
                DataGridViewRow aRow = DataGridView.Rows[idx];
                if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
                {
                    anItem = aRow.Tag as InOutItemModel;
                    textBoxExcelCell.Text = anItem.CellExpression;
                    textBoxExcelVariable.Text = anItem.Id;
                    UpdateCellVisibility(true);
                }
            }
            else
            {
                UpdateCellVisibility(false);
            }
        }

        /// <summary>
        /// Disabled boxes are also cleared, and the variable box turns grey.
        /// </summary>
        private void UpdateCellVisibility(bool visible)
        {
            textBoxExcelVariable.Enabled = visible;
            textBoxExcelCell.Enabled = visible;
            if (!visible)
            {
                textBoxExcelCell.Text = string.Empty;
                textBoxExcelVariable.Text = string.Empty;
                textBoxExcelVariable.BackColor = Color.FromKnownColor(KnownColor.ControlLight);
            }
            else
            {
                textBoxExcelVariable.BackColor = Color.FromKnownColor(KnownColor.Window); ;
            }
        }

        private void textBoxExcelVariable_Enter(object sender, EventArgs e)
        {
            ExcelEnter();
        }

        private void textBoxExcelVariable_Leave(object sender, EventArgs e)
        {
            ExcelVariableLeave(false);
        }

        /// <summary>
        /// Commits the variable box to the selected row's id. The clash test is DataSet.ExistsID
        /// with the old id excluded, and an ItemArrows entry moves only if one exists. Escape just
        /// shows the current id again.
        /// </summary>
        private void ExcelVariableLeave(bool escape)
        {
            string newVariable = textBoxExcelVariable.Text.Trim();

            if (DataGridView.SelectedRows.Count > 0)
            {
                int idx = DataGridView.SelectedRows[0].Index;
                InOutItemModel anItem = null;
                DataGridViewRow aRow = DataGridView.Rows[idx];
                if (aRow != null && aRow.Tag != null && aRow.Tag is InOutItemModel)
                {
                    anItem = aRow.Tag as InOutItemModel;

                    if (!escape)
                    {
                        // A blank variable gets a generated unique id; Escape restores the current
                        // id.
                        string oldID = anItem.Id;
                        string newId;
                        if (newVariable.Length < 1)
                        {
                            newId = MakeUnique(defaultPrefix, anItem.Id);
                        }
                        else
                        {
                            newId = newVariable;
                        }
                        // Example: renaming In00 to In03 when In03 is free moves the item to key
                        // In03 in both dictionaries; if In03 is taken the item keeps In00.
                        if (items.ContainsKey(oldID) && !specification.DataSet.ExistsID(newId, oldID))
                        {
                            anItem.Id = newId;
                            newId = anItem.Id;
                            items.Remove(oldID);
                            items[newId] = anItem;
                            ArrowId guid;
                            if (specification.Interface.ItemArrows.TryGetValue(oldID, out guid))
                            {
                                specification.Interface.ItemArrows.Remove(oldID);
                                specification.Interface.ItemArrows[newId] = guid;
                            }
                        }
                        // The box ends up showing the id the item now has, the old one if the
                        // rename was refused.
                        textBoxExcelVariable.Text = anItem.Id;
                    }
                    else
                    {
                        textBoxExcelVariable.Text = anItem.Id;
                    }

                    // The row is repainted so the Variable cell shows the id.
                    DataGridView.InvalidateRow(aRow.Index);
                }
            }
        }

        /// <summary>
        /// Mirrors the formula box handler: Enter or Tab commits and moves on, Escape restores. Tab
        /// from here moves focus to the formula box on the same row.
        /// </summary>
        private void textBoxExcelVariable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
            {
                e.Handled = true;
                ExcelVariableLeave(false);
                SelectNext(e.KeyCode, textBoxExcelVariable, textBoxExcelCell);
                ExcelEnter();
                textBoxExcelVariable.SelectAll();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                ExcelVariableLeave(true);
                ExcelEnter();
                textBoxExcelVariable.SelectAll();
            }
        }

        #endregion ExcelCell

        private void textBoxExcelCell_ToolTipNeeded(object sender, FastColoredTextBoxNS.ToolTipNeededEventArgs e)
        {
            // The text is the same for every specification type; the day count is part of the
            // message only.
            e.ToolTipText = "Quantity per year or expression (beginning with =)\n(1 year = 365.2425 days)";
        }

        private void cancelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closes only when the panel's direct parent is a SpecificationControl.
            if (Parent != null && Parent is SpecificationControl)
            {
                (Parent as SpecificationControl).DoClose(true);
            }
        }

        #region Designer

        private IContainer components;
        private ToolStrip toolStripDefault;
        internal DataGridView DataGridView;
        internal ToolStripDropDownButton InsertItemButton;
        internal ToolStripButton RemoveItemButton;
        private ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Image keys are set in InitializeComponent; the Boundary and MaterialLoss cells pick
        /// images by these indices.
        /// </summary>
        private ImageList imageList2;
        /// <summary>
        /// Holds Empty and Locked at 0 and 1, chosen by the ReadOnly column value.
        /// </summary>
        private ImageList imageList3;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem editComponentsToolStripMenuItem;
        private ToolStripMenuItem materialLossToolStripMenuItem;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private MaterialColumn materialColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private ColorButtonColumn colorButtonColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem editLocalPropertiesToolStripMenuItem;
        private ToolStripMenuItem dataEntryUnitToolStripMenuItem;
        private Panel panelExcel;
        private FastColoredTextBoxNS.FastColoredTextBox textBoxExcelCell;
        private Label labelEqual;
        private TextBox textBoxExcelVariable;
        /// <summary>
        /// Indexed by the numeric ErrorLevel in the error column.
        /// </summary>
        private ImageList imageListErrorImages;
        private ToolStripMenuItem initialGuessTearingToolStripMenuItem;
        /// <summary>
        /// Grid order follows Columns.AddRange in InitializeComponent; handlers find columns
        /// through dgs.IndexOfColumn, so reordering them keeps the cell code working as long as
        /// each field stays in the grid.
        /// </summary>
        private DataGridViewImageColumn ErrorColumn;
        private DataGridViewComboBoxColumn NodeColumn;
        private DataGridViewTextBoxColumn VariableColumn;
        private DataGridViewTextBoxColumn TypeColumn;
        private MaterialColumn MaterialColumn;
        private DataGridViewTextBoxColumn AliasColumn;
        private DataGridViewTextBoxColumn CoefficientColumn;
        private DataGridViewTextBoxColumn UnitColumn;
        private DataGridViewImageColumn BoundaryColumn;
        private DataGridViewImageColumn MaterialLossColumn;
        private DataGridViewTextBoxColumn LiveLinkColumn;
        private ColorButtonColumn ColorColumn;
        private DataGridViewTextBoxColumn ReadOnlyColumn;
        private ContextMenuStrip contextMenuStripPanel;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem insertDataEntryUnitToolStripMenuItem;
        private ToolStripMenuItem initialGuessToolStripMenuItem;
        private ToolStripMenuItem insertToolStripMenuItem;

        /// <summary>
        /// Disposing the container also disposes the image lists and the context menu created with
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: a toolstrip docked at the bottom, the grid filling the rest and the
        /// formula bar panel docked on top, plus the column definitions, menus and image lists
        /// whose key order the cell handlers rely on. Event handlers for the grid, buttons, menus
        /// and both text boxes are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DefaultInOutPanel));
            DataGridViewCellStyle coefficientCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle liveLinkCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle spareCoefficientCellStyle = new DataGridViewCellStyle();
            this.toolStripDefault = new ToolStrip();
            this.InsertItemButton = new ToolStripDropDownButton();
            this.RemoveItemButton = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripDropDownButton1 = new ToolStripDropDownButton();
            this.editComponentsToolStripMenuItem = new ToolStripMenuItem();
            this.editLocalPropertiesToolStripMenuItem = new ToolStripMenuItem();
            this.dataEntryUnitToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.initialGuessTearingToolStripMenuItem = new ToolStripMenuItem();
            this.materialLossToolStripMenuItem = new ToolStripMenuItem();
            this.DataGridView = new DataGridView();
            this.ErrorColumn = new DataGridViewImageColumn();
            this.NodeColumn = new DataGridViewComboBoxColumn();
            this.VariableColumn = new DataGridViewTextBoxColumn();
            this.TypeColumn = new DataGridViewTextBoxColumn();
            this.MaterialColumn = new MaterialColumn();
            this.AliasColumn = new DataGridViewTextBoxColumn();
            this.CoefficientColumn = new DataGridViewTextBoxColumn();
            this.UnitColumn = new DataGridViewTextBoxColumn();
            this.BoundaryColumn = new DataGridViewImageColumn();
            this.MaterialLossColumn = new DataGridViewImageColumn();
            this.LiveLinkColumn = new DataGridViewTextBoxColumn();
            this.ColorColumn = new ColorButtonColumn();
            this.ReadOnlyColumn = new DataGridViewTextBoxColumn();
            this.imageList2 = new ImageList(this.components);
            this.imageList3 = new ImageList(this.components);
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.materialColumn1 = new MaterialColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            this.colorButtonColumn1 = new ColorButtonColumn();
            this.dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            this.panelExcel = new Panel();
            this.textBoxExcelCell = new FastColoredTextBoxNS.FastColoredTextBox();
            this.labelEqual = new Label();
            this.textBoxExcelVariable = new TextBox();
            this.imageListErrorImages = new ImageList(this.components);
            this.contextMenuStripPanel = new ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.insertDataEntryUnitToolStripMenuItem = new ToolStripMenuItem();
            this.initialGuessToolStripMenuItem = new ToolStripMenuItem();
            this.insertToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripDefault.SuspendLayout();
            ((ISupportInitialize)(this.DataGridView)).BeginInit();
            this.panelExcel.SuspendLayout();
            ((ISupportInitialize)(this.textBoxExcelCell)).BeginInit();
            this.contextMenuStripPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripDefault
            // 
            this.toolStripDefault.Dock = DockStyle.Bottom;
            this.toolStripDefault.Items.AddRange(new ToolStripItem[] {
                this.InsertItemButton,
                this.RemoveItemButton,
                this.toolStripSeparator2,
                this.toolStripDropDownButton1});
            this.toolStripDefault.Location = new Point(0, 343);
            this.toolStripDefault.Name = "toolStripDefault";
            this.toolStripDefault.Size = new Size(914, 25);
            this.toolStripDefault.TabIndex = 2;
            this.toolStripDefault.Text = "Default";
            // 
            // InsertItemButton
            // 
            this.InsertItemButton.Image = ((Image)(resources.GetObject("InsertItemButton.Image")));
            this.InsertItemButton.ImageTransparentColor = Color.Magenta;
            this.InsertItemButton.Name = "InsertItemButton";
            this.InsertItemButton.Size = new Size(65, 22);
            this.InsertItemButton.Text = "Insert";
            this.InsertItemButton.DropDownOpening += new EventHandler(this.InsertItemButton_DropDownOpening);
            this.InsertItemButton.Click += new EventHandler(this.InsertItemButtonClick);
            // 
            // RemoveItemButton
            // 
            this.RemoveItemButton.Image = ((Image)(resources.GetObject("RemoveItemButton.Image")));
            this.RemoveItemButton.ImageTransparentColor = Color.Magenta;
            this.RemoveItemButton.Name = "RemoveItemButton";
            this.RemoveItemButton.Size = new Size(70, 22);
            this.RemoveItemButton.Text = "Remove";
            this.RemoveItemButton.Click += new EventHandler(this.RemoveItemButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            this.toolStripSeparator2.Visible = false;
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new ToolStripItem[] {
                this.editComponentsToolStripMenuItem,
                this.editLocalPropertiesToolStripMenuItem,
                this.dataEntryUnitToolStripMenuItem,
                this.toolStripMenuItem2,
                this.initialGuessTearingToolStripMenuItem,
                this.materialLossToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new Size(29, 22);
            this.toolStripDropDownButton1.Text = "Options";
            this.toolStripDropDownButton1.Visible = false;
            this.toolStripDropDownButton1.DropDownOpening += new EventHandler(this.toolStripDropDownButton1_DropDownOpening);
            // 
            // editComponentsToolStripMenuItem
            // 
            this.editComponentsToolStripMenuItem.Name = "editComponentsToolStripMenuItem";
            this.editComponentsToolStripMenuItem.Size = new Size(190, 22);
            this.editComponentsToolStripMenuItem.Text = "Edit Components...";
            this.editComponentsToolStripMenuItem.Click += new EventHandler(this.ComponentsButton_Click);
            // 
            // editLocalPropertiesToolStripMenuItem
            // 
            this.editLocalPropertiesToolStripMenuItem.Name = "editLocalPropertiesToolStripMenuItem";
            this.editLocalPropertiesToolStripMenuItem.Size = new Size(190, 22);
            this.editLocalPropertiesToolStripMenuItem.Text = "Edit Local Properties...";
            this.editLocalPropertiesToolStripMenuItem.Click += new EventHandler(this.PropertiesButton_Click);
            // 
            // dataEntryUnitToolStripMenuItem
            // 
            this.dataEntryUnitToolStripMenuItem.Name = "dataEntryUnitToolStripMenuItem";
            this.dataEntryUnitToolStripMenuItem.Size = new Size(190, 22);
            this.dataEntryUnitToolStripMenuItem.Text = "Insert Data Entry Unit";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new Size(187, 6);
            // 
            // initialGuessTearingToolStripMenuItem
            // 
            this.initialGuessTearingToolStripMenuItem.Name = "initialGuessTearingToolStripMenuItem";
            this.initialGuessTearingToolStripMenuItem.Size = new Size(190, 22);
            this.initialGuessTearingToolStripMenuItem.Text = "Initial Guess (Tearing)";
            this.initialGuessTearingToolStripMenuItem.Click += new EventHandler(this.initialGuessTearingToolStripMenuItem_Click);
            // 
            // materialLossToolStripMenuItem
            // 
            this.materialLossToolStripMenuItem.Name = "materialLossToolStripMenuItem";
            this.materialLossToolStripMenuItem.Size = new Size(190, 22);
            this.materialLossToolStripMenuItem.Text = "Material Loss";
            this.materialLossToolStripMenuItem.Click += new EventHandler(this.materialLossToolStripMenuItem_Click);
            // 
            // DataGridView
            // 
            this.DataGridView.AllowUserToAddRows = false;
            this.DataGridView.BorderStyle = BorderStyle.None;
            this.DataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.ErrorColumn,
                this.NodeColumn,
                this.VariableColumn,
                this.TypeColumn,
                this.MaterialColumn,
                this.AliasColumn,
                this.CoefficientColumn,
                this.UnitColumn,
                this.BoundaryColumn,
                this.MaterialLossColumn,
                this.LiveLinkColumn,
                this.ColorColumn,
                this.ReadOnlyColumn});
            this.DataGridView.Dock = DockStyle.Fill;
            this.DataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            this.DataGridView.Location = new Point(0, 24);
            this.DataGridView.MultiSelect = false;
            this.DataGridView.Name = "DataGridView";
            this.DataGridView.RowHeadersVisible = false;
            this.DataGridView.Size = new Size(914, 319);
            this.DataGridView.TabIndex = 1;
            this.DataGridView.CellValueNeeded += new DataGridViewCellValueEventHandler(this.DataGridView_CellValueNeeded);
            this.DataGridView.CellValuePushed += new DataGridViewCellValueEventHandler(this.DataGridView_CellValuePushed);
            this.DataGridView.SelectionChanged += new EventHandler(this.DataGridView_SelectionChanged);
            // 
            // ErrorColumn
            // 
            this.ErrorColumn.HeaderText = "E";
            this.ErrorColumn.Name = "ErrorColumn";
            this.ErrorColumn.ReadOnly = true;
            this.ErrorColumn.Resizable = DataGridViewTriState.False;
            this.ErrorColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ErrorColumn.Width = 20;
            // 
            // NodeColumn
            // 
            this.NodeColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            this.NodeColumn.FlatStyle = FlatStyle.Popup;
            this.NodeColumn.HeaderText = "Node";
            this.NodeColumn.MinimumWidth = 20;
            this.NodeColumn.Name = "NodeColumn";
            this.NodeColumn.Width = 140;
            // 
            // VariableColumn
            // 
            this.VariableColumn.HeaderText = "Variable";
            this.VariableColumn.Name = "VariableColumn";
            this.VariableColumn.Width = 75;
            // 
            // TypeColumn
            // 
            this.TypeColumn.HeaderText = "Type";
            this.TypeColumn.Name = "TypeColumn";
            this.TypeColumn.ReadOnly = true;
            this.TypeColumn.Resizable = DataGridViewTriState.True;
            this.TypeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.TypeColumn.Visible = false;
            this.TypeColumn.Width = 50;
            // 
            // MaterialColumn
            // 
            this.MaterialColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.MaterialColumn.ColumnIndexLeft = 0;
            this.MaterialColumn.ColumnIndexRight = 0;
            this.MaterialColumn.HeaderText = "Entry";
            this.MaterialColumn.ImageListLeft = null;
            this.MaterialColumn.ImageListRight = null;
            this.MaterialColumn.Name = "MaterialColumn";
            this.MaterialColumn.ReadOnly = true;
            this.MaterialColumn.Resizable = DataGridViewTriState.True;
            // 
            // AliasColumn
            // 
            this.AliasColumn.HeaderText = "Alias";
            this.AliasColumn.Name = "AliasColumn";
            this.AliasColumn.Width = 60;
            // 
            // CoefficientColumn
            // 
            coefficientCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            coefficientCellStyle.Format = "N3";
            coefficientCellStyle.NullValue = "0";
            this.CoefficientColumn.DefaultCellStyle = coefficientCellStyle;
            this.CoefficientColumn.HeaderText = "Coefficient";
            this.CoefficientColumn.Name = "CoefficientColumn";
            this.CoefficientColumn.Width = 125;
            // 
            // UnitColumn
            // 
            this.UnitColumn.HeaderText = "Unit";
            this.UnitColumn.Name = "UnitColumn";
            this.UnitColumn.ReadOnly = true;
            this.UnitColumn.Resizable = DataGridViewTriState.True;
            this.UnitColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.UnitColumn.Width = 80;
            // 
            // BoundaryColumn
            // 
            this.BoundaryColumn.HeaderText = "EF";
            this.BoundaryColumn.Name = "BoundaryColumn";
            this.BoundaryColumn.ReadOnly = true;
            this.BoundaryColumn.ToolTipText = "Elementary Flows or Input/Output Intermediates";
            this.BoundaryColumn.Width = 30;
            // 
            // MaterialLossColumn
            // 
            this.MaterialLossColumn.HeaderText = "ML";
            this.MaterialLossColumn.Name = "MaterialLossColumn";
            this.MaterialLossColumn.ReadOnly = true;
            this.MaterialLossColumn.ToolTipText = "Material Loss";
            this.MaterialLossColumn.Width = 30;
            // 
            // LiveLinkColumn
            // 
            liveLinkCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.LiveLinkColumn.DefaultCellStyle = liveLinkCellStyle;
            this.LiveLinkColumn.HeaderText = "CT";
            this.LiveLinkColumn.Name = "LiveLinkColumn";
            this.LiveLinkColumn.ReadOnly = true;
            this.LiveLinkColumn.Resizable = DataGridViewTriState.True;
            this.LiveLinkColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.LiveLinkColumn.ToolTipText = "State";
            this.LiveLinkColumn.Width = 40;
            // 
            // ColorColumn
            // 
            this.ColorColumn.HeaderText = "Color";
            this.ColorColumn.Name = "ColorColumn";
            this.ColorColumn.ReadOnly = true;
            this.ColorColumn.Width = 50;
            // 
            // ReadOnlyColumn
            // 
            this.ReadOnlyColumn.HeaderText = "RO";
            this.ReadOnlyColumn.Name = "ReadOnlyColumn";
            this.ReadOnlyColumn.ReadOnly = true;
            this.ReadOnlyColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.ReadOnlyColumn.Visible = false;
            this.ReadOnlyColumn.Width = 50;
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "CalculatorHS.png");
            this.imageList2.Images.SetKeyName(1, "Empty.png");
            this.imageList2.Images.SetKeyName(2, "MaterialLoss.png");
            this.imageList2.Images.SetKeyName(3, "Elementary.png");
            this.imageList2.Images.SetKeyName(4, "LiveLink.png");
            this.imageList2.Images.SetKeyName(5, "ElementaryUnspecified.png");
            this.imageList2.Images.SetKeyName(6, "Costs.png");
            this.imageList2.Images.SetKeyName(7, "calculator.png");
            // 
            // imageList3
            // 
            this.imageList3.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList3.ImageStream")));
            this.imageList3.TransparentColor = Color.Transparent;
            this.imageList3.Images.SetKeyName(0, "Empty.png");
            this.imageList3.Images.SetKeyName(1, "Locked.png");
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Variable";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 60;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Type";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.Visible = false;
            this.dataGridViewTextBoxColumn2.Width = 50;
            // 
            // materialColumn1
            // 
            this.materialColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.materialColumn1.ColumnIndexLeft = 0;
            this.materialColumn1.ColumnIndexRight = 0;
            this.materialColumn1.HeaderText = "Entry";
            this.materialColumn1.ImageListLeft = null;
            this.materialColumn1.ImageListRight = null;
            this.materialColumn1.Name = "materialColumn1";
            this.materialColumn1.ReadOnly = true;
            this.materialColumn1.Resizable = DataGridViewTriState.True;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Alias";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 60;
            // 
            // dataGridViewTextBoxColumn4
            // 
            spareCoefficientCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            spareCoefficientCellStyle.Format = "N3";
            spareCoefficientCellStyle.NullValue = "0";
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = spareCoefficientCellStyle;
            this.dataGridViewTextBoxColumn4.HeaderText = "Coefficient";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.HeaderText = "Unit";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn5.Width = 80;
            // 
            // colorButtonColumn1
            // 
            this.colorButtonColumn1.HeaderText = "Color";
            this.colorButtonColumn1.Name = "colorButtonColumn1";
            this.colorButtonColumn1.Width = 50;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.HeaderText = "RO";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn6.Visible = false;
            this.dataGridViewTextBoxColumn6.Width = 50;
            // 
            // panelExcel
            // 
            this.panelExcel.Controls.Add(this.textBoxExcelCell);
            this.panelExcel.Controls.Add(this.labelEqual);
            this.panelExcel.Controls.Add(this.textBoxExcelVariable);
            this.panelExcel.Dock = DockStyle.Top;
            this.panelExcel.Location = new Point(0, 0);
            this.panelExcel.Name = "panelExcel";
            this.panelExcel.Size = new Size(914, 24);
            this.panelExcel.TabIndex = 0;
            // 
            // textBoxExcelCell
            // 
            this.textBoxExcelCell.AllowMacroRecording = false;
            this.textBoxExcelCell.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxExcelCell.AutoCompleteBracketsList = new char[] { '(', ')', '{', '}', '[', ']', '"', '"', '\'', '\'' };
            this.textBoxExcelCell.AutoIndent = false;
            this.textBoxExcelCell.AutoIndentExistingLines = false;
            this.textBoxExcelCell.AutoScrollMinSize = new Size(2, 14);
            this.textBoxExcelCell.BackBrush = null;
            this.textBoxExcelCell.BackColor = SystemColors.Window;
            this.textBoxExcelCell.BracketsHighlightStrategy = FastColoredTextBoxNS.BracketsHighlightStrategy.Strategy2;
            this.textBoxExcelCell.CharHeight = 14;
            this.textBoxExcelCell.CharWidth = 7;
            this.textBoxExcelCell.CommentPrefix = "#";
            this.textBoxExcelCell.Cursor = Cursors.IBeam;
            this.textBoxExcelCell.DisabledColor = Color.FromArgb(100, 180, 180, 180);
            this.textBoxExcelCell.Font = new Font("Consolas", 9F);
            this.textBoxExcelCell.IsReplaceMode = false;
            this.textBoxExcelCell.Language = FastColoredTextBoxNS.Language.JS;
            this.textBoxExcelCell.LeftBracket = '(';
            this.textBoxExcelCell.LeftBracket2 = '{';
            this.textBoxExcelCell.Location = new Point(130, 5);
            this.textBoxExcelCell.Multiline = false;
            this.textBoxExcelCell.Name = "textBoxExcelCell";
            this.textBoxExcelCell.Paddings = new Padding(0);
            this.textBoxExcelCell.RightBracket = ')';
            this.textBoxExcelCell.RightBracket2 = '}';
            this.textBoxExcelCell.SelectionColor = Color.FromArgb(60, 0, 0, 255);
            this.textBoxExcelCell.ShowLineNumbers = false;
            this.textBoxExcelCell.ShowScrollBars = false;
            this.textBoxExcelCell.Size = new Size(779, 15);
            this.textBoxExcelCell.TabIndex = 2;
            this.textBoxExcelCell.Zoom = 100;
            this.textBoxExcelCell.ToolTipNeeded += new EventHandler<FastColoredTextBoxNS.ToolTipNeededEventArgs>(this.textBoxExcelCell_ToolTipNeeded);
            this.textBoxExcelCell.KeyDown += new KeyEventHandler(this.toolStripTextBoxExcelCell_KeyDown);
            this.textBoxExcelCell.KeyPress += new KeyPressEventHandler(this.toolStripTextBoxExcelCell_KeyPress);
            this.textBoxExcelCell.Leave += new EventHandler(this.toolStripTextBoxExcelCell_Leave);
            // 
            // labelEqual
            // 
            this.labelEqual.AutoSize = true;
            this.labelEqual.Location = new Point(109, 5);
            this.labelEqual.Name = "labelEqual";
            this.labelEqual.Size = new Size(16, 13);
            this.labelEqual.TabIndex = 1;
            this.labelEqual.Text = "<-";
            // 
            // textBoxExcelVariable
            // 
            this.textBoxExcelVariable.BorderStyle = BorderStyle.None;
            this.textBoxExcelVariable.Font = new Font("Consolas", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textBoxExcelVariable.Location = new Point(4, 5);
            this.textBoxExcelVariable.Name = "textBoxExcelVariable";
            this.textBoxExcelVariable.Size = new Size(100, 15);
            this.textBoxExcelVariable.TabIndex = 0;
            this.textBoxExcelVariable.Enter += new EventHandler(this.textBoxExcelVariable_Enter);
            this.textBoxExcelVariable.KeyDown += new KeyEventHandler(this.textBoxExcelVariable_KeyDown);
            this.textBoxExcelVariable.KeyPress += new KeyPressEventHandler(this.toolStripTextBoxExcelCell_KeyPress);
            this.textBoxExcelVariable.Leave += new EventHandler(this.textBoxExcelVariable_Leave);
            // 
            // imageListErrorImages
            // 
            this.imageListErrorImages.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListErrorImages.ImageStream")));
            this.imageListErrorImages.TransparentColor = Color.Transparent;
            this.imageListErrorImages.Images.SetKeyName(0, "Empty.png");
            this.imageListErrorImages.Images.SetKeyName(1, "Icon_Info.png");
            this.imageListErrorImages.Images.SetKeyName(2, "Icon_Warning.png");
            this.imageListErrorImages.Images.SetKeyName(3, "Icon_Error.png");
            // 
            // contextMenuStripPanel
            // 
            this.contextMenuStripPanel.Items.AddRange(new ToolStripItem[] {
                this.insertToolStripMenuItem,
                this.removeToolStripMenuItem,
                this.toolStripMenuItem1,
                this.insertDataEntryUnitToolStripMenuItem,
                this.initialGuessToolStripMenuItem});
            this.contextMenuStripPanel.Name = "contextMenuStripPanel";
            this.contextMenuStripPanel.Size = new Size(186, 120);
            this.contextMenuStripPanel.Opening += new CancelEventHandler(this.contextMenuStripPanel_Opening);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Image = ((Image)(resources.GetObject("removeToolStripMenuItem.Image")));
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new Size(185, 22);
            this.removeToolStripMenuItem.Text = "Remove Item";
            this.removeToolStripMenuItem.Click += new EventHandler(this.RemoveItemButton_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(182, 6);
            // 
            // insertDataEntryUnitToolStripMenuItem
            // 
            this.insertDataEntryUnitToolStripMenuItem.Name = "insertDataEntryUnitToolStripMenuItem";
            this.insertDataEntryUnitToolStripMenuItem.Size = new Size(185, 22);
            this.insertDataEntryUnitToolStripMenuItem.Text = "Insert Data Entry Unit";
            // 
            // initialGuessToolStripMenuItem
            // 
            this.initialGuessToolStripMenuItem.Name = "initialGuessToolStripMenuItem";
            this.initialGuessToolStripMenuItem.Size = new Size(185, 22);
            this.initialGuessToolStripMenuItem.Text = "Inital Guess (Tearing)";
            this.initialGuessToolStripMenuItem.Click += new EventHandler(this.initialGuessTearingToolStripMenuItem_Click);
            // 
            // insertToolStripMenuItem
            // 
            this.insertToolStripMenuItem.Image = ((Image)(resources.GetObject("insertToolStripMenuItem.Image")));
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            this.insertToolStripMenuItem.Size = new Size(185, 22);
            this.insertToolStripMenuItem.Text = "Insert Item";
            // 
            // DefaultInOutPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStripPanel;
            this.Controls.Add(this.DataGridView);
            this.Controls.Add(this.panelExcel);
            this.Controls.Add(this.toolStripDefault);
            this.Name = "DefaultInOutPanel";
            this.Size = new Size(914, 368);
            this.toolStripDefault.ResumeLayout(false);
            this.toolStripDefault.PerformLayout();
            ((ISupportInitialize)(this.DataGridView)).EndInit();
            this.panelExcel.ResumeLayout(false);
            this.panelExcel.PerformLayout();
            ((ISupportInitialize)(this.textBoxExcelCell)).EndInit();
            this.contextMenuStripPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer
    }
}
