/*
 * Hosts a set of specification panels, shows one of them at a time inside the panels container,
 * and drives validation and closing for a process specification. Every concrete
 * ISpecificationPanel type in this assembly is created once by reflection in the constructor and
 * wired to a shared unit converter, image list and change broadcast. The caller then assigns
 * Entries, Properties, Specification, the arrow lists and the Panels subset, and calls
 * UpdatePanelControl to build one toolbar button per panel, followed by SelectPanel.
 * CheckSpecification validates the model and pushes per-panel error states. DoClose raises the
 * Close or Cancel delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using System.Reflection;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.SI_Units;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    using Vellalia.eSankey.Calculation.DomainModel.Nets;
    using Vellalia.eSankey.Calculation.UI.ProcessSpecification;
    using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
    using Vellalia.eSankey.Calculation.UI.ProcessSpecificationDataModel;
    using Vellalia.eSankey.Calculation.DomainModel.Arrows;

    public partial class SpecificationControl : UserControl
    {
        /// <summary>
        /// Cache filled by GetAllSpecificationPanels, keyed by each panel's GUID. It holds one
        /// instance per concrete panel type and is read by InitAllPanels and the Capabilities
        /// setter.
        /// </summary>
        private  Dictionary<Guid, ISpecificationPanel> allPanels;
        private IUnitConverter unitConverter;

        /// <summary>
        /// Created in code rather than by the designer, and inserted into toolStripDefault by the
        /// constructor.
        /// </summary>
        public ToolStripEnumButton ProcessSpecificatonTypeButton;

        public IEntryCollection Entries {     get; set; }
        public PropertyCollection Properties { get; set; }
        
        public ProcessSpecificationModel Specification { get; set; }
        public IEnumerable<ArrowModel> IncomingArrows {   get; set; }
        public IEnumerable<ArrowModel> OutgoingArrows {   get; set; }

        public Dictionary<Guid, ISpecificationPanel> AllPanels
        {
            get
            {
                return allPanels;
            }
        }

        /// <summary>
        /// Panels shown by this control, in button order. SelectPanel and EndEdit return early when
        /// it is null. UpdatePanelControl, CheckSpecification and OnChangedClick expect it to be
        /// set.
        /// </summary>
        internal ISpecificationPanel[] Panels { get; set; }
        
        /// <summary>
        /// Keyed by the error ID after it is trimmed and upper-cased. Each key holds the most
        /// severe error for that ID.
        /// </summary>
        public Dictionary<string, ICalculationError> VarErrors { get; private set; }

        /// <summary>
        /// Keyed by function line. Each key holds the most severe error for that line. It is null
        /// until Errors is set to a non-null list.
        /// </summary>
        public Dictionary<int, ICalculationError> FunctionErrors { get; private set; }
        
        private List<ICalculationError> allErrors;
        public List<ICalculationError> Errors
        {
            get
            {
                return allErrors;
            }
            // Rebuilds both lookup dictionaries from scratch. A tie keeps the earlier error
            // because the comparison is strict: for two line-3 errors at Warning then Error, Error
            // wins, but two Errors keep the first.
            set
            {
                allErrors = value;
                if (value == null)
                {
                    FunctionErrors = null;
                    VarErrors = null;
                    return;
                }

                FunctionErrors = new Dictionary<int, ICalculationError>();
                VarErrors = new Dictionary<string, ICalculationError>();

                foreach (ICalculationError error in allErrors)
                {
                    // A negative line means the error is not tied to a function line. An error
                    // with both a line and an ID lands in both dictionaries.
                    if (error.Line >= 0)
                    {
                        if (FunctionErrors.ContainsKey(error.Line))
                        {
                            if (FunctionErrors[error.Line].ErrorLevel < error.ErrorLevel)
                            {
                                FunctionErrors[error.Line] = error;
                            }
                        }
                        else
                        {
                            FunctionErrors[error.Line] = error;
                        }

                    }
                    if (error.ID != null && error.ID.Length > 0)
                    {
                        // Normalising the key makes " x1 " and "X1" collide, so both compete for
                        // the same entry.
                        string s = error.ID.Trim().ToUpper();
                        if (VarErrors.ContainsKey(s))
                        {
                            if (VarErrors[s].ErrorLevel < error.ErrorLevel)
                            {
                                VarErrors[s] = error;
                            }
                        }
                        else
                        {
                            VarErrors[s] = error;
                        }
                    }
                }
            }
        }

        private ExtensionType capabilities;
        public ExtensionType Capabilities 
        {
            get { return capabilities; }
            // Pushed to every cached panel, not only to those in Panels. The setter relies on
            // allPanels already being filled by the constructor.
            set 
            { 
                capabilities = value;
                foreach (ISpecificationPanel panel in allPanels.Values)
                {
                    panel.Capabilities = capabilities;
                }
            }
        }

        /// <summary>
        /// On the first call it scans this assembly's types for ISpecificationPanel implementations
        /// and instantiates each concrete one. Later calls return the cache. Each such type needs a
        /// public parameterless constructor, since Activator.CreateInstance is used. When two types
        /// report the same GUID, the first one created is kept.
        /// </summary>
        public Dictionary<Guid, ISpecificationPanel> GetAllSpecificationPanels()
        {
            if (allPanels != null)
                return allPanels;
            Assembly a = typeof(SpecificationControl).Assembly;
            Type spInterface = typeof(ISpecificationPanel);
            List<Type> allPanelsTypes = a.GetTypes().Where(spInterface.IsAssignableFrom).ToList();
            Dictionary<Guid, ISpecificationPanel> d = new Dictionary<Guid, ISpecificationPanel>(allPanelsTypes.Count);
            foreach (Type s in allPanelsTypes)
            {
                // IsAssignableFrom also matches the interface itself, and abstract types cannot be
                // instantiated, so both are skipped.
                if (s.IsInterface || s.IsAbstract) 
                    continue;
                ISpecificationPanel sp = (ISpecificationPanel)Activator.CreateInstance(s);
                if (!d.ContainsKey(sp.GUID))
                {
                    d.Add(sp.GUID, sp);
                }
            }
            allPanels = d;
            return allPanels;
        }
        

        DialogResult dialogResult = DialogResult.OK;

        /// <summary>
        /// InitializeComponent must run first, because the type button uses imageList and is
        /// inserted into toolStripDefault. Insert(1) places that button after toolStripSeparator4.
        /// </summary>
        public SpecificationControl()
        {
            InitializeComponent();
            this.ProcessSpecificatonTypeButton = new ToolStripEnumButton();
            this.ProcessSpecificatonTypeButton.EnumType = typeof(ProcessSpecificationType);
            this.ProcessSpecificatonTypeButton.ValueChanged += processTypeChanged;
            // If setting Value raises ValueChanged here, processTypeChanged does nothing, because
            // Specification is still null.
            this.ProcessSpecificatonTypeButton.Value = (int)ProcessSpecificationType.IndependentSplitProcess;
            this.ProcessSpecificatonTypeButton.Image = imageList.Images[7];
            this.ProcessSpecificatonTypeButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            this.toolStripDefault.Items.Insert(1, ProcessSpecificatonTypeButton);

            unitConverter = Units.DefaultUnitConverter();
            unitConverter.LoadUnitsFile(string.Empty);

            // InitAllPanels iterates allPanels, so discovery must come first.
            GetAllSpecificationPanels();
            InitAllPanels();

            // Setting Errors to null also clears FunctionErrors and VarErrors through the setter.
            Errors = null;

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Writes the chosen type into the specification's data set. It then broadcasts the old and
        /// new values through OnChangedClick, so every panel in Panels can adapt.
        /// </summary>
        private void processTypeChanged(object sender, EventArgs e)
        {
            if (this.Specification != null && sender != null && sender is ToolStripEnumButton)
            {
                var enumButton = sender as ToolStripEnumButton;
                ProcessSpecificationType oldValue = this.Specification.DataSet.ProcessSpecificationType;
                var newValue = (ProcessSpecificationType)enumButton.Value;
                this.Specification.DataSet.ProcessSpecificationType = newValue;
                ProcessSpecificationTypeEventArgs ea = new ProcessSpecificationTypeEventArgs(oldValue, newValue);                
                this.OnChangedClick(this, ea);
            }
        }

        /// <summary>
        /// Every panel shares one unit converter and the entry image list. Subscribing
        /// OnChangedClick to each panel's Changed event means a change in any panel is rebroadcast
        /// to all panels in Panels. Panels start hidden and undocked until SelectPanel shows one.
        /// </summary>
        private void InitAllPanels()
        {
            foreach (var kv in allPanels)
            {
                ISpecificationPanel sp = kv.Value;
                IUnitConverterSupport uc = sp as IUnitConverterSupport;
                if (uc != null)
                {
                    uc.UnitConverter = unitConverter;
                }
                
                sp.EntryImageList = EntryImageList;

                sp.Changed += new EventHandler(OnChangedClick);
                sp.Dock = DockStyle.None;
                sp.Visible = false;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Buttons are matched by panel Index, not by reference. From Warning upward, the
        /// ErrorLevel value is used directly as an index into imageListTabControl, which holds four
        /// images (0 to 3). Lower levels fall back to image 0 and a text-only display.
        /// </summary>
        public void UpdateTabControlErrorState(ISpecificationPanel sp, ErrorLevel errors)
        {
            foreach (var x in toolStripDefault.Items)
            {
                if (x == null) continue;
                if (x is ToolStripButton)
                {
                    ToolStripButton tsb = x as ToolStripButton;
                    if (tsb.Tag == null) continue;
                    if (!(tsb.Tag is ISpecificationPanel)) continue;

                    ISpecificationPanel tabPanel = tsb.Tag as ISpecificationPanel;
                    if (sp.Index != tabPanel.Index)
                        continue;

                    if (errors >= ErrorLevel.Warning)
                    {
                        tsb.Image = imageListTabControl.Images[(int)errors];
                        tsb.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    }
                    else
                    {
                        tsb.Image = imageListTabControl.Images[0];
                        tsb.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Removes only buttons whose Tag is a panel, so the type button, separators and dropdowns
        /// stay. Candidates are collected first, because removing inside the first loop would
        /// change the collection being enumerated.
        /// </summary>
        private void removePanelButtons()
        {
            LinkedList<ToolStripButton> toRemove = new LinkedList<ToolStripButton>();

            foreach (var x in toolStripDefault.Items)
            {
                if (x == null) continue;
                if (x is ToolStripButton)
                {
                    ToolStripButton tsb = x as ToolStripButton;
                    if (tsb.Tag == null) continue;
                    if (!(tsb.Tag is ISpecificationPanel)) continue;
                    toRemove.AddLast(tsb);
                }
            }
            foreach (var  tsb in toRemove)
            {
                toolStripDefault.Items.Remove(tsb);
            }
        }
        private void uncheckPanelButtons()
        {
            foreach (var x in toolStripDefault.Items)
            {
                if (x == null) continue;
                if (x is ToolStripButton)
                {
                    ToolStripButton tsb = x as ToolStripButton;
                    if (tsb.Tag == null) continue;
                    if (!(tsb.Tag is ISpecificationPanel)) continue;
                    tsb.CheckState = CheckState.Unchecked;
                }
            }
        }
        /// <summary>
        /// Checks every panel button whose panel Index equals index.
        /// </summary>
        private void checkPanelButtons(int index)
        {
            foreach (var x in toolStripDefault.Items)
            {
                if (x == null) continue;
                if (x is ToolStripButton)
                {
                    ToolStripButton tsb = x as ToolStripButton;
                    if (tsb.Tag == null) continue;
                    if (!(tsb.Tag is ISpecificationPanel)) continue;
                    if ((tsb.Tag as ISpecificationPanel).Index != index) continue;
                    tsb.CheckState = CheckState.Checked;
                }
            }
        }
        private void panelButton_Click(object sender, EventArgs e)
        {
            if (sender == null) return;
            if (!(sender is ToolStripButton)) return;
            ToolStripButton tsb = sender as ToolStripButton;
            if (tsb.Tag == null) return;
            if (!(tsb.Tag is ISpecificationPanel)) return;
            ISpecificationPanel sp = tsb.Tag as ISpecificationPanel;
            SelectPanel(sp.Index);
        }

        /// <summary>
        /// Rebuilds the panel buttons and the container contents for the current Panels. It
        /// requires Specification and myNode to be non-null. It does not show a panel itself, so
        /// SelectPanel must be called afterwards.
        /// </summary>
        public void UpdatePanelControl(ProcessModel myNode)
        {
            removePanelButtons();

            panels.Controls.Clear();
            // The loop runs backwards and inserts each button at position 0, so the buttons end up
            // in Panels order. For [A, B, C], C is inserted first, then B, then A, giving A, B, C.
            for (int i = this.Panels.Length - 1; i >= 0; --i)
            {
                ISpecificationPanel sp = this.Panels[i];

                ToolStripButton tsb = new ToolStripButton(sp.Title);
                tsb.Tag = sp;
                tsb.Click += new EventHandler(panelButton_Click);

                tsb.Image = imageListTabControl.Images[0];
                tsb.DisplayStyle = ToolStripItemDisplayStyle.Text;

                toolStripDefault.Items.Insert(0, tsb);

                panels.Controls.Add(sp as Control);
            }

            // Syncs the type button with the loaded specification. This can go through
            // processTypeChanged and broadcast a change event.
            this.ProcessSpecificatonTypeButton.Value = (int)this.Specification.DataSet.ProcessSpecificationType;
            if (this.Parent != null)
            {
                if (this.Parent is Form)
                {
                    Form f = this.Parent as Form;
                    if (myNode.Name.Length < 1)
                    {
                        f.Text = "Edit Process Specification";
                    }
                    else
                    {
                        f.Text = myNode.Name + " - Edit Process Specification ";
                    }
                }
            }
            // Hidden and Captions are rebuilt on every call. ProcessWith1or2OutChangeInPhase is
            // hidden unconditionally. Below Physical capability, two more types are hidden.
            ProcessSpecificatonTypeButton.Hidden.Clear();
            ProcessSpecificatonTypeButton.Captions.Clear();
            ProcessSpecificatonTypeButton.Hidden[(int)ProcessSpecificationType.ProcessWith1or2OutChangeInPhase] = true;
            if (Capabilities < ExtensionType.Physical)
            {
                SetHiddenIfPossible(ProcessSpecificationType.NormalSpecification);
                SetHiddenIfPossible(ProcessSpecificationType.ProcessWith1or2In);
            }
            ProcessSpecificatonTypeButton.Captions[(int)ProcessSpecificationType.ProcessWithoutFunctionCopyAll] = "Process Without Functions (Connection)";
            ProcessSpecificatonTypeButton.Captions[(int)ProcessSpecificationType.IndependentSplitProcess] = "Process Without Functions (Unspecified)";
            ProcessSpecificatonTypeButton.UpdateText();
        }
        /// <summary>
        /// Hides a type unless the current specification already uses it, so the button can still
        /// display the value that is set.
        /// </summary>
        private void SetHiddenIfPossible(ProcessSpecificationType ptype)
        {
            if (this.Specification == null || this.Specification.DataSet.ProcessSpecificationType != ptype)
            {
                ProcessSpecificatonTypeButton.Hidden[(int)ptype] = true;
            }
        }
        public void UpdatePanel(ISpecificationPanel panel)
        {
        }

        /// <summary>
        /// Commits pending edits first. The index is clamped into the range: -3 becomes 0, and 10
        /// with four panels becomes 3. With an empty Panels, j ends at -1 and nothing is shown.
        /// panelButton_Click passes a panel's Index as this position, so the two agree only when
        /// each panel's Index equals its position in Panels.
        /// </summary>
        public void SelectPanel(int index)
        {
            EndEdit();

            if (this.Panels == null)
                return;
            

            uncheckPanelButtons();

            foreach (ISpecificationPanel sp in Panels)
            {
                sp.Dock = DockStyle.None;
                sp.Visible = false;
            }
            int j = index;
            if (j < 0)
                j = 0;
            if (j >= Panels.Length)
                j = Panels.Length - 1;
            if (j >= 0)
            {
                Panels[j].Dock = DockStyle.Fill;
                Panels[j].Visible = true;
                checkPanelButtons(Panels[j].Index);
            }
        }

        /// <summary>
        /// Commits edits, then validates with the IDs of the wrapped incoming and outgoing arrows.
        /// IncomingArrows and OutgoingArrows must be non-null. Each panel receives the validation
        /// messages by ID along with FunctionErrors from the last Errors assignment, which may be
        /// null. The panel's resulting level then updates its button.
        /// </summary>
        public bool CheckSpecification()
        {
            EndEdit();

            
            InterfaceElementCollection interfaceElements = new InterfaceElementCollection
            {
                InputArrows = this.IncomingArrows.Select(x => x.GetWrappedObject().Id).ToList(),
                OutputArrows = this.OutgoingArrows.Select(x => x.GetWrappedObject().Id).ToList()
            };

            ValidationMessageCollection validationMessages;
            bool valid = ModelValidation.ValidateSpecification(
                    this.Entries, this.Properties, 
                    this.Specification, interfaceElements, 
                    out validationMessages);

            // Unlike the Errors setter, this keeps the first message for each ID regardless of
            // severity, and it does not normalise the ID.
            Dictionary<string, ICalculationError> errors = new Dictionary<string, ICalculationError>();
            foreach (var m in validationMessages.Messages)
            {
                if (!errors.ContainsKey(m.ID))
                {
                    errors[m.ID] = m;
                }
            }

            for (int i = 0; i < Panels.Length; i++)
            {
                ISpecificationPanel sp = Panels[i];
                ErrorLevel errorCount;
                sp.UpdateErrorState(errors, FunctionErrors, out errorCount);
                UpdateTabControlErrorState(sp, errorCount);
            }

            if (!valid)
            {
                StringBuilder sb = new StringBuilder();
                // The counter advances for every message, but only Error-level messages are
                // printed. For [Warning, Error], the box shows a single line numbered "2.".
                int i = 1;
                foreach (var message in validationMessages.Messages)
                {
                    if (message.ErrorLevel >= ErrorLevel.Error)
                        sb.AppendLine(i + ". " + message.Message + "!");
                    i++;
                }
                MessageBox.Show(sb.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return valid;
        }

        public DialogResult DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        public EventHandler Close;
        /// <summary>
        /// Wired to both the split button's main click and its first dropdown item. Closes only
        /// when validation passes.
        /// </summary>
        public void OnCheckAndClose(object sender, EventArgs e)
        {
            if (CheckSpecification())
            {
                DoClose(false);
            }
        }
        public EventHandler Cancel;
        /// <summary>
        /// EndEdit runs here even if the confirmation is declined. DoClose calls it again once
        /// confirmed.
        /// </summary>
        public void OnCancel(object sender, EventArgs e)
        {
            EndEdit();
            DoClose(true);
        }

        void checkConsistenceWithoutClosingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CheckSpecification())
            {
                MessageBox.Show("Process Specification seems to be consistent!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Nothing happens when the matching delegate has no handler. In the cancel case, the
        /// confirmation box is not shown and DialogResult stays unchanged. DialogResult is set
        /// before the delegate runs, so handlers can read it.
        /// </summary>
        public void DoClose(bool cancel)
        {
            if (cancel)
            {
                if (Cancel != null && MessageBox.Show("Cancel Editing?", "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.EndEdit();
                    Cancel(this, new EventArgs());
                }
            }
            else
            {
                if (Close != null)
                {
                    this.DialogResult = DialogResult.OK;
                    this.EndEdit();
                    Close(this, new EventArgs());

                }
            }
        }
        /// <summary>
        /// Asks each panel in Panels to commit its pending edits.
        /// </summary>
        public void EndEdit()
        {
            if (Panels == null)
                return;
            foreach (ISpecificationPanel panel in Panels)
            {
                panel.EndEdit();
            }
        }

        /// <summary>
        /// The change is broadcast to every panel in Panels, including the one that raised it.
        /// Cached panels outside Panels can still trigger it, because InitAllPanels subscribed all
        /// of them.
        /// </summary>
        public void OnChangedClick(object sender, EventArgs e)
        {
            foreach (ISpecificationPanel panel in Panels)
            {
                panel.OnChanged(sender, e);
            }
        }

        /// <summary>
        /// Refreshes the menu state from Specification each time the dropdown opens, so
        /// Specification must be non-null. The lock item is disabled in the designer and only shows
        /// the state, using images 5 and 6, which are keyed lock.png and lock_open.png.
        /// </summary>
        private void toolStripDropDownButton1_DropDownOpening(object sender, EventArgs e) 
        {
            checkProcessForCalculationToolStripMenuItem.Checked = Specification.DataSet.CheckProcessForCalculation;
            logDetailsToolStripMenuItem.Checked = Specification.Interface.LogDetails;
            if (Specification.Locked)
            {
                processLockedToolStripMenuItem.Text = "Process locked";
                processLockedToolStripMenuItem.Image = imageList.Images[5];
            }
            else 
            {
                processLockedToolStripMenuItem.Text = "Process unlocked";
                processLockedToolStripMenuItem.Image = imageList.Images[6];
            }
        }

        /// <summary>
        /// A locked specification ignores the toggle. CheckOnClick is not set in the designer, so
        /// the check mark only changes at the next DropDownOpening.
        /// </summary>
        private void checkProcessForCalculationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Specification != null && !Specification.Locked)
            {
                Specification.DataSet.CheckProcessForCalculation = !Specification.DataSet.CheckProcessForCalculation;
            }
        }

        /// <summary>
        /// Not gated by Locked, unlike the calculation check toggle.
        /// </summary>
        private void logDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Specification != null)
            {
                Specification.Interface.EnableLogDetails(!Specification.Interface.LogDetails);
            }
        }
    }
}
