/*
 * Provides a WinForms panel for editing a process specification's function text in a syntax
 * editor. Init copies the specification's Functions string into the editor, and the text is
 * written back by EndEdit, when the panel is hidden, and before a file is loaded or saved. Each
 * time the panel is shown it rebuilds the editor's autocomplete variables from the specification's
 * inputs, outputs, parameters, external effects and stock references. UpdateErrorState turns
 * per-line calculation errors into editor bookmarks and reports the most severe level it accepted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.UI.Entries;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;
using Vellalia.eSankey.Calculation.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Hosted as an ISpecificationPanel. Most members read the specification field, so Init must
    /// run before the panel is used.
    /// </summary>
    public class DefaultFunctionsPanel : UserControl, ISpecificationPanel
    {
        // Identifies the panel for store and restore
        public static Guid guid = Guid.Parse("C79E3B5A-8F40-4FCA-B831-193E5B8096C7");
        public Guid GUID { get { return guid; } }

        /// <summary>
        /// Wraps the collection given to Init. AddInOutVariableToEditor looks up each input or
        /// output entry here by its EntryId.
        /// </summary>
        public EntryCollectionWithMruEx Entries { get; private set; }
        public PropertyCollection Properties { get; private set; }

        public EventHandler Changed { get; set; }

        public int Index { get; private set; }

        public ImageList EntryImageList { get; set; }

        private string title = "Functions";
        /// <summary>
        /// Liefert den Titel des Panels
        /// </summary>
        public string Title
        {
            get
            {
                // An empty title falls back to the control's Name. The setter trims, so a
                // whitespace-only title also yields Name.
                if (title.Length < 1)
                {
                    return Name;
                }

                return title;
            }
            set
            {
                title = value.Trim();
            }
        }

        ProcessModel node;
        protected ProcessSpecificationModel specification;
        /// <summary>
        /// Holds errors keyed by their 1-based line number, rebuilt from scratch on each
        /// UpdateErrorState call.
        /// </summary>
        Dictionary<int, ICalculationError> myErrors = new Dictionary<int, ICalculationError>();

        private System.ComponentModel.IContainer components;
        private SyntaxEditor editor;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;

        public ExtensionType Capabilities { get; set; }

        public bool Disabled
        {
            get
            {
                // True for the Feed, Source, Storage and Sink specification types, and false for
                // every other type.
                return this.specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Feed || this.specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Source || this.specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Storage || this.specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Sink;
            }
        }



        /// <summary>
        /// Ctor
        /// </summary>
        public DefaultFunctionsPanel()
        {
            InitializeComponent();
            Capabilities = ExtensionType.None;
        }

        /// <summary>
        /// Initialisiert ein Panel
        /// </summary>
        public void Init(IEntryCollectionWithMru entryCollection, PropertyCollection properties, ProcessModel aNode, ProcessSpecificationModel aSpecification, IEnumerable<ArrowModel> incomingArrows, IEnumerable<ArrowModel> outgoingArrows, int index, IEnumerable<StorageModel> storages)
        {
            Index = index;
            // Clears any handler left over from an earlier Init of this panel.
            Changed = null;

            Entries = new EntryCollectionWithMruEx(entryCollection);

            Properties = properties;
            node = aNode;
            specification = aSpecification;

            // Loads the specification's text into the editor; the autocomplete variables are
            // filled later, when the panel becomes visible.
            InitFunctions();
            CheckButtons();
        }

        /// <summary>
        /// Ermittelt alle Fehler der übergebenen Liste und belegt die Fehlerflagge der einzelnen Editierfelder entsprechend 
        /// </summary>
        public void UpdateErrorState(Dictionary<string, ICalculationError> varErrors, Dictionary<int, ICalculationError> functionErrors, out ErrorLevel level)
        {
            // Starts at None and is raised to the highest severity among the errors that get
            // bookmarked.
            level = ErrorLevel.None;

            myErrors.Clear();

            // Bookmarks are cleared first, so stale markers disappear even when functionErrors is
            // null.
            editor.BookmarksClear();

            if (functionErrors != null)
            {
                int nrOfLines = editor.LinesCount;
                foreach (ICalculationError error in functionErrors.Values)
                {
                    if (error.Line > 0 && nrOfLines > 0 && error.Line <= nrOfLines)
                    {
                        // Errors below SolverHint in the enum order are skipped entirely and do
                        // not raise level.
                        if (error.ErrorLevel >= ErrorLevel.SolverHint)
                        {
                            // Errors pointing at an empty line get no bookmark and do not count
                            // toward level.
                            if (editor.GetLine(error.Line).Length > 0)
                            {
                                if (error.ErrorLevel > level)
                                {
                                    level = error.ErrorLevel;
                                }

                                // A later error on the same line replaces the earlier one in this
                                // map.
                                myErrors[error.Line] = error;

                                if (error.ErrorLevel == ErrorLevel.SolverHint)
                                {
                                    editor.BookmarkWarning(error.Line - 1, error.Message);
                                }
                                else
                                {
                                    editor.BookmarkError(error.Line - 1, error.Message);
                                }
                            }
                        }
                     
                    }
                }
            }
        }

        /// <summary>
        /// Initialisiert die Funktions-Stringliste
        /// </summary>
        protected void InitFunctions()
        {
            if (specification != null)
            {
                // An empty Functions string gives an empty editor.
                if (specification.DataSet.Functions.Length < 1)
                {
                    editor.Code = "";
                }
                else
                {
                    editor.Code = specification.DataSet.Functions;
                }
            }
        }


        private void CheckButtons()
        {
        }

        /// <summary>
        /// Ends an edit session
        /// </summary>
        public void EndEdit()
        {
            if (specification != null)
            {
                // Copies the edited text back into the specification, which is the only way edits
                // reach the data set.
                specification.DataSet.Functions = editor.Code;
            }
        }

        public void OnChanged(object sender, EventArgs e)
        {
        }

        private void editor_Leave(object sender, EventArgs e)
        {
        }

        private void UpdateVariables()
        {
            if (specification == null)
            {
                return;
            }

            Property[] properties = Properties.LocalProperties();

            // The list is cleared before rebuilding, so items removed from the specification also
            // vanish from autocomplete.
            editor.Variables.Clear();

            //// Inputs
            foreach (InOutItemModel item in specification.DataSet.Inputs.Values)
            {
                AddInOutVariableToEditor(properties, item);
            }

            //// Outputs
            foreach (InOutItemModel item in specification.DataSet.Outputs.Values)
            {
                AddInOutVariableToEditor(properties, item);
            }

            //// Parameters
            foreach (ParameterItemModel item in specification.DataSet.Parameters.Values)
            {
                VariableInfo vi = new VariableInfo(item.Id, 7);
                editor.Variables.Add(vi);
            }

            //// ExternalEffects
            foreach (ExternalEffectItemModel item in specification.DataSet.ExternalEffects.Values)
            {
                VariableInfo vi = new VariableInfo(item.Id, 10);
                editor.Variables.Add(vi);
            }

            //// StockReferences
            foreach (StockReferenceItemModel item in specification.DataSet.StockReferences.Values)
            {
                VariableInfo vi = new VariableInfo(item.Id, 10);
                editor.Variables.Add(vi);
            }

            // The menu is refreshed only after all groups have been added, so it shows the
            // complete new list.
            editor.RefreshAutocompleteMenu();
            editor.SetFocus();
        }

        private void AddInOutVariableToEditor(Property[] localProperties, InOutItemModel item)
        {
            // Inputs or outputs whose entry is not found get no autocomplete variable.
            IEntry entry = this.Entries[item.EntryId];
            if (entry == null)
            {
                return;
            }

            VariableInfo vi = new VariableInfo(item.Id, 3);
            // The image index depends on the entry type: Material uses 4, Energy uses 6, and any
            // other type uses 5.
            if (entry.EntryType == EntryType.Material)
            {
                vi.ImageIndex = 4;
            }
            else if (entry.EntryType == EntryType.Energy)
            {
                vi.ImageIndex = 6;
            }
            else
            {
                vi.ImageIndex = 5;
            }

            editor.Variables.Add(vi);
        }

        /// <summary>
        /// Showing the panel refreshes the variables from the current specification. Hiding it
        /// saves the editor text, so switching away keeps the user's edits.
        /// </summary>
        private void DefaultFunctionsPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (specification != null)
            {
                if (Visible)
                {
                    UpdateVariables();
                }
                else
                {
                    specification.DataSet.Functions = editor.Code;
                }
            }
        }

        /// <summary>
        /// Cut, copy and paste delegate directly to the editor.
        /// </summary>
        private void toolStripButtonCut_Click(object sender, EventArgs e)
        {
            editor.Cut();
        }

        private void toolStripButtonCopy_Click(object sender, EventArgs e)
        {
            editor.Copy();
        }

        private void toolStripButtonPaste_Click(object sender, EventArgs e)
        {
            editor.Paste();
        }

        private void Load_Click(object sender, EventArgs e)
        {
            // The current text is stored in the specification first, so cancelling the dialog
            // loses nothing.
            EndEdit();

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // A loaded file replaces the editor text but is not stored in the
                    // specification until the next EndEdit or hide. If reading fails, the editor
                    // is left unchanged.
                    editor.Code = File.ReadAllText(openFileDialog1.FileName);
                }
                catch
                {
                    MessageBox.Show("Cannot load file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void Save_Click(object sender, EventArgs e)
        {
            // Stores the current text in the specification before writing the same text to the
            // chosen file.
            EndEdit();

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    File.WriteAllText(saveFileDialog1.FileName, editor.Code);
                }
                catch
                {
                    MessageBox.Show("Cannot save file!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void insertCoefficientsAsFunctionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only Feed and Process specifications get generated assignments; for other types the
            // click does nothing.
            if (specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Feed || specification.DataSet.ProcessSpecificationType == ProcessSpecificationType.Process)
            {
                // Invariant formatting keeps '.' as the decimal separator whatever the user's
                // locale.
                NumberFormatInfo info = CultureInfo.InvariantCulture.NumberFormat;

                StringBuilder sb = new StringBuilder();
                string existingCode = editor.Code;
                // Two blank lines separate the generated block from existing code. An empty editor
                // starts directly with "Assignments".
                if (existingCode.Length > 0)
                {
                    sb.AppendLine();
                    sb.AppendLine();
                }
                sb.AppendLine("Assignments");
                sb.AppendLine();

                if (specification.DataSet.Inputs.Count > 0)
                {
                    sb.AppendLine("# Input");
                    foreach (InOutItemModel item in specification.DataSet.Inputs.Values)
                    {
                        // For Id "In1", Value 2.5 and alias "k", this produces "L01 = In1 / (2.5 *
                        // k)" and "In1 = (2.5 * k) * L01". Without an alias, it produces "L01 =
                        // In1 / 2.5" and "In1 = 2.5 * L01".
                        string alias = item.Alias.Trim();
                        string s;
                        if (alias.Length > 0)
                        {
                            s = "(" + item.Value.ToString(info) + " * " + alias + ")";
                        }
                        else
                        {
                            s = item.Value.ToString(info);
                        }
                        sb.AppendLine("L01 = " + item.Id + " / " + s);
                        sb.AppendLine(item.Id + " = " + s + " * L01");
                    }
                    // A blank line follows the input block only; the output block ends without
                    // one.
                    sb.AppendLine();
                }

                if (specification.DataSet.Outputs.Count > 0)
                {
                    sb.AppendLine("# Output");
                    foreach (InOutItemModel item in specification.DataSet.Outputs.Values)
                    {
                        string alias = item.Alias.Trim();
                        string s;
                        if (alias.Length > 0)
                        {
                            s = "(" + item.Value.ToString(info) + " * " + alias + ")";
                        }
                        else
                        {
                            s = item.Value.ToString(info);
                        }
                        sb.AppendLine("L01 = " + item.Id + " / " + s);
                        sb.AppendLine(item.Id + " = " + s + " * L01");
                    }
                }

                // The block is appended to the editor text only; it reaches the specification on
                // the next EndEdit or hide.
                editor.Code = existingCode + sb.ToString();
            }
        }

        /// <summary>
        /// Forwards to Control.Visible, so setting visibility through the interface also fires the
        /// VisibleChanged handler that saves or refreshes.
        /// </summary>
        bool ISpecificationPanel.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }


        /// <summary>
        /// Places a fixed error bookmark at index 0 and a warning bookmark at index 1, regardless
        /// of any real errors.
        /// </summary>
        private void bookmarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            editor.BookmarkError(0, "Error");
            editor.BookmarkWarning(1, "Warning");
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer-created components only during explicit disposal, before the base
            // control releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both file dialogs offer text, Python and all-files filters. The editor fills the whole
        /// panel, and the VisibleChanged handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.openFileDialog1 = new OpenFileDialog();
            this.saveFileDialog1 = new SaveFileDialog();
            this.editor = new SyntaxEditor();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "txt";
            this.openFileDialog1.Filter = "Text Files|*.txt|Python Files|*.py|All|*.*";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "txt";
            this.saveFileDialog1.Filter = "Text Files|*.txt|Python Files|*.py|All|*.*";
            // 
            // editor
            // 
            this.editor.Code = "";
            this.editor.Dock = DockStyle.Fill;
            this.editor.EditorBorderStyle = BorderStyle.FixedSingle;
            this.editor.Location = new Point(0, 0);
            this.editor.Name = "editor";
            this.editor.Size = new Size(642, 247);
            this.editor.TabIndex = 3;
            this.editor.Leave += new EventHandler(this.editor_Leave);
            // 
            // DefaultFunctionsPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.editor);
            this.Name = "DefaultFunctionsPanel";
            this.Size = new Size(642, 247);
            this.VisibleChanged += new EventHandler(this.DefaultFunctionsPanel_VisibleChanged);
            this.ResumeLayout(false);
        }
    }
}
