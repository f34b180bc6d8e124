using System.Windows.Forms;
using Vellalia.LiveLinks.Windows.Forms.Properties;

namespace Vellalia.LiveLinks.Windows.Forms.Views
{
    partial class EditLiveLinksView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.BindingSource m_BindingSource;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridView UsageDataGridView;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripLiveLinks;
        private System.Windows.Forms.ToolStripMenuItem pasteLiveLinkToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupSourceLinks;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupSource;
        private System.Windows.Forms.ComboBox cbxSource;
        private ToolTip toolTip;
        private TableLayoutPanel tblSourceInfo;
        private Label lblStaticPath;
        private Label lblPathValue;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private DataGridViewTextBoxColumn sourceDataGridViewTextBoxColumn;
        private System.Windows.Forms.Button removeAllLinksButton;
        private CheckBox checkBoxValidateAfterEdit;
        private readonly Vellalia.Common.Core.Collections.SortedBindingList<Vellalia.LiveLinks.RenderedLink> m_LinksForSelectedSource = new Vellalia.Common.Core.Collections.SortedBindingList<Vellalia.LiveLinks.RenderedLink>();
        private DataGridViewImageColumn State;
        private DataGridViewImageColumn UpdateMethod;
        private DataGridViewTextBoxColumn UsedBy;
        private DataGridViewTextBoxColumn LinkName;
        private DataGridViewTextBoxColumn Scope;
        private DataGridViewTextBoxColumn Reference;
        private DataGridViewTextBoxColumn Value;
        private Button btnRemove;
        private Button btnCopyToClipboard;
        private Label lblLiveLinksCount;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditLiveLinksView));
            this.UsageDataGridView = new System.Windows.Forms.DataGridView();
            this.State = new System.Windows.Forms.DataGridViewImageColumn();
            this.UpdateMethod = new System.Windows.Forms.DataGridViewImageColumn();
            this.UsedBy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LinkName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Scope = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Reference = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripLiveLinks = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteLiveLinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_BindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupSourceLinks = new System.Windows.Forms.GroupBox();
            this.btnCopyToClipboard = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.checkBoxValidateAfterEdit = new System.Windows.Forms.CheckBox();
            this.removeAllLinksButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupSource = new System.Windows.Forms.GroupBox();
            this.lblLiveLinksCount = new System.Windows.Forms.Label();
            this.tblSourceInfo = new System.Windows.Forms.TableLayoutPanel();
            this.lblStaticPath = new System.Windows.Forms.Label();
            this.lblPathValue = new System.Windows.Forms.Label();
            this.cbxSource = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.UsageDataGridView)).BeginInit();
            this.contextMenuStripLiveLinks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_BindingSource)).BeginInit();
            this.panel2.SuspendLayout();
            this.groupSourceLinks.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupSource.SuspendLayout();
            this.tblSourceInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // UsageDataGridView
            // 
            this.UsageDataGridView.AllowUserToAddRows = false;
            this.UsageDataGridView.AllowUserToDeleteRows = false;
            this.UsageDataGridView.AllowUserToOrderColumns = true;
            this.UsageDataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this.UsageDataGridView, "UsageDataGridView");
            this.UsageDataGridView.AutoGenerateColumns = false;
            this.UsageDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.UsageDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.State,
            this.UpdateMethod,
            this.UsedBy,
            this.LinkName,
            this.Scope,
            this.Reference,
            this.Value});
            this.UsageDataGridView.ContextMenuStrip = this.contextMenuStripLiveLinks;
            this.UsageDataGridView.DataSource = this.m_BindingSource;
            this.UsageDataGridView.MultiSelect = false;
            this.UsageDataGridView.Name = "UsageDataGridView";
            this.UsageDataGridView.RowHeadersVisible = false;
            this.UsageDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.UsageDataGridView.VirtualMode = true;
            this.UsageDataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.UsageDataGridViewCellBeginEdit);
            this.UsageDataGridView.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.UsageDataGridViewCellContentDoubleClick);
            this.UsageDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.UsageDataGridViewCellEndEdit);
            this.UsageDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.UsageDataGridViewCellFormatting);
            this.UsageDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UsageDataGridViewKeyDown);
            // 
            // State
            // 
            this.State.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.State.DataPropertyName = "State";
            resources.ApplyResources(this.State, "State");
            this.State.Name = "State";
            this.State.ReadOnly = true;
            this.State.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // UpdateMethod
            // 
            this.UpdateMethod.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.UpdateMethod.DataPropertyName = "UpdateMethod";
            resources.ApplyResources(this.UpdateMethod, "UpdateMethod");
            this.UpdateMethod.Name = "UpdateMethod";
            this.UpdateMethod.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // UsedBy
            // 
            this.UsedBy.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.UsedBy.DataPropertyName = "TargetsDisplayText";
            this.UsedBy.FillWeight = 120F;
            resources.ApplyResources(this.UsedBy, "UsedBy");
            this.UsedBy.Name = "UsedBy";
            this.UsedBy.ReadOnly = true;
            // 
            // LinkName
            // 
            this.LinkName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LinkName.DataPropertyName = "Name";
            this.LinkName.FillWeight = 50F;
            resources.ApplyResources(this.LinkName, "LinkName");
            this.LinkName.Name = "LinkName";
            // 
            // Scope
            // 
            this.Scope.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Scope.DataPropertyName = "Scope";
            this.Scope.FillWeight = 50F;
            resources.ApplyResources(this.Scope, "Scope");
            this.Scope.Name = "Scope";
            // 
            // Reference
            // 
            this.Reference.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Reference.DataPropertyName = "ValueUrl";
            this.Reference.FillWeight = 50F;
            resources.ApplyResources(this.Reference, "Reference");
            this.Reference.Name = "Reference";
            // 
            // Value
            // 
            this.Value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Value.DataPropertyName = "Value";
            this.Value.FillWeight = 64.61539F;
            resources.ApplyResources(this.Value, "Value");
            this.Value.Name = "Value";
            this.Value.ReadOnly = true;
            this.Value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenuStripLiveLinks
            // 
            this.contextMenuStripLiveLinks.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteLiveLinkToolStripMenuItem});
            this.contextMenuStripLiveLinks.Name = "contextMenuStripLiveLinks";
            resources.ApplyResources(this.contextMenuStripLiveLinks, "contextMenuStripLiveLinks");
            // 
            // pasteLiveLinkToolStripMenuItem
            // 
            this.pasteLiveLinkToolStripMenuItem.Name = "pasteLiveLinkToolStripMenuItem";
            resources.ApplyResources(this.pasteLiveLinkToolStripMenuItem, "pasteLiveLinkToolStripMenuItem");
            this.pasteLiveLinkToolStripMenuItem.Click += new System.EventHandler(this.BtnPasteClick);
            // 
            // btnPaste
            // 
            resources.ApplyResources(this.btnPaste, "btnPaste");
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.BtnPasteClick);
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.BtnOpenClick);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.BtnEditClick);
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.BtnUpdateClick);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupSourceLinks);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // groupSourceLinks
            // 
            this.groupSourceLinks.Controls.Add(this.btnCopyToClipboard);
            this.groupSourceLinks.Controls.Add(this.btnRemove);
            this.groupSourceLinks.Controls.Add(this.checkBoxValidateAfterEdit);
            this.groupSourceLinks.Controls.Add(this.removeAllLinksButton);
            this.groupSourceLinks.Controls.Add(this.UsageDataGridView);
            this.groupSourceLinks.Controls.Add(this.btnPaste);
            resources.ApplyResources(this.groupSourceLinks, "groupSourceLinks");
            this.groupSourceLinks.Name = "groupSourceLinks";
            this.groupSourceLinks.TabStop = false;
            // 
            // btnCopyToClipboard
            // 
            resources.ApplyResources(this.btnCopyToClipboard, "btnCopyToClipboard");
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.toolTip.SetToolTip(this.btnCopyToClipboard, resources.GetString("btnCopyToClipboard.ToolTip"));
            this.btnCopyToClipboard.UseVisualStyleBackColor = true;
            this.btnCopyToClipboard.Click += new System.EventHandler(this.btnCopyTable_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.toolTip.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.BtnRemoveClick);
            // 
            // checkBoxValidateAfterEdit
            // 
            resources.ApplyResources(this.checkBoxValidateAfterEdit, "checkBoxValidateAfterEdit");
            this.checkBoxValidateAfterEdit.Checked = true;
            this.checkBoxValidateAfterEdit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxValidateAfterEdit.Name = "checkBoxValidateAfterEdit";
            this.toolTip.SetToolTip(this.checkBoxValidateAfterEdit, resources.GetString("checkBoxValidateAfterEdit.ToolTip"));
            this.checkBoxValidateAfterEdit.UseVisualStyleBackColor = true;
            this.checkBoxValidateAfterEdit.CheckedChanged += new System.EventHandler(this.CheckBoxValidateAfterEditCheckedChanged);
            // 
            // removeAllLinksButton
            // 
            resources.ApplyResources(this.removeAllLinksButton, "removeAllLinksButton");
            this.removeAllLinksButton.Name = "removeAllLinksButton";
            this.toolTip.SetToolTip(this.removeAllLinksButton, resources.GetString("removeAllLinksButton.ToolTip"));
            this.removeAllLinksButton.UseVisualStyleBackColor = true;
            this.removeAllLinksButton.Click += new System.EventHandler(this.BtnRemoveAllLinksClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupSource);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupSource
            // 
            this.groupSource.Controls.Add(this.lblLiveLinksCount);
            this.groupSource.Controls.Add(this.tblSourceInfo);
            this.groupSource.Controls.Add(this.cbxSource);
            this.groupSource.Controls.Add(this.btnUpdate);
            this.groupSource.Controls.Add(this.btnEdit);
            this.groupSource.Controls.Add(this.btnOpen);
            resources.ApplyResources(this.groupSource, "groupSource");
            this.groupSource.Name = "groupSource";
            this.groupSource.TabStop = false;
            // 
            // lblLiveLinksCount
            // 
            resources.ApplyResources(this.lblLiveLinksCount, "lblLiveLinksCount");
            this.lblLiveLinksCount.Name = "lblLiveLinksCount";
            // 
            // tblSourceInfo
            // 
            resources.ApplyResources(this.tblSourceInfo, "tblSourceInfo");
            this.tblSourceInfo.Controls.Add(this.lblStaticPath, 0, 0);
            this.tblSourceInfo.Controls.Add(this.lblPathValue, 1, 0);
            this.tblSourceInfo.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tblSourceInfo.Name = "tblSourceInfo";
            // 
            // lblStaticPath
            // 
            resources.ApplyResources(this.lblStaticPath, "lblStaticPath");
            this.lblStaticPath.Name = "lblStaticPath";
            // 
            // lblPathValue
            // 
            resources.ApplyResources(this.lblPathValue, "lblPathValue");
            this.lblPathValue.Name = "lblPathValue";
            this.lblPathValue.Paint += new System.Windows.Forms.PaintEventHandler(this.LblPathValuePaint);
            // 
            // cbxSource
            // 
            resources.ApplyResources(this.cbxSource, "cbxSource");
            this.cbxSource.DisplayMember = "Filename";
            this.cbxSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSource.FormattingEnabled = true;
            this.cbxSource.Name = "cbxSource";
            this.cbxSource.SelectedIndexChanged += new System.EventHandler(this.CbxSourceSelectedIndexChanged);
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.DataPropertyName = "UpdateStatus";
            resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewComboBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "UpdateStatus";
            this.dataGridViewTextBoxColumn1.FillWeight = 64.61539F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "UpdateStatus";
            this.dataGridViewTextBoxColumn2.FillWeight = 64.61539F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.DataPropertyName = "UpdateStatus";
            this.dataGridViewTextBoxColumn3.FillWeight = 64.61539F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Source";
            this.dataGridViewTextBoxColumn4.FillWeight = 64.61539F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn5.DataPropertyName = "Value";
            this.dataGridViewTextBoxColumn5.FillWeight = 64.61539F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "UpdateMethod";
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "State";
            resources.ApplyResources(this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // EditLiveLinksView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "EditLiveLinksView";
            ((System.ComponentModel.ISupportInitialize)(this.UsageDataGridView)).EndInit();
            this.contextMenuStripLiveLinks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_BindingSource)).EndInit();
            this.panel2.ResumeLayout(false);
            this.groupSourceLinks.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupSource.ResumeLayout(false);
            this.groupSource.PerformLayout();
            this.tblSourceInfo.ResumeLayout(false);
            this.tblSourceInfo.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
