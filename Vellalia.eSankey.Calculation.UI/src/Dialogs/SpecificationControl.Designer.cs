namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    partial class SpecificationControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpecificationControl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.EntryImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStripDefault = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.checkProcessForCalculationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.processLockedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ButtonClose = new System.Windows.Forms.ToolStripSplitButton();
            this.checkConsistencyCloseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkConsistenceWithoutClosingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cancelEditingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListTabControl = new System.Windows.Forms.ImageList(this.components);
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.panels = new System.Windows.Forms.Panel();
            this.toolStripDefault.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "application_side_contract.png");
            this.imageList.Images.SetKeyName(1, "application_side_expand.png");
            this.imageList.Images.SetKeyName(2, "tick.png");
            this.imageList.Images.SetKeyName(3, "cross.png");
            this.imageList.Images.SetKeyName(4, "calculator.png");
            this.imageList.Images.SetKeyName(5, "lock.png");
            this.imageList.Images.SetKeyName(6, "lock_open.png");
            this.imageList.Images.SetKeyName(7, "FunctionHS.png");
            // 
            // EntryImageList
            // 
            this.EntryImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("EntryImageList.ImageStream")));
            this.EntryImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.EntryImageList.Images.SetKeyName(0, "A_Unspec.png");
            this.EntryImageList.Images.SetKeyName(1, "A_Neutral.png");
            this.EntryImageList.Images.SetKeyName(2, "A_Good.png");
            this.EntryImageList.Images.SetKeyName(3, "A_Bad.png");
            this.EntryImageList.Images.SetKeyName(4, "Generic_Unspec.png");
            this.EntryImageList.Images.SetKeyName(5, "Generic_Neutral.png");
            this.EntryImageList.Images.SetKeyName(6, "Generic_Good.png");
            this.EntryImageList.Images.SetKeyName(7, "Generic_Bad.png");
            // 
            // toolStripDefault
            // 
            this.toolStripDefault.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator4,
            this.toolStripSeparator2,
            this.toolStripDropDownButton1,
            this.toolStripSeparator3,
            this.ButtonClose});
            this.toolStripDefault.Location = new System.Drawing.Point(0, 0);
            this.toolStripDefault.Name = "toolStripDefault";
            this.toolStripDefault.Size = new System.Drawing.Size(808, 25);
            this.toolStripDefault.TabIndex = 3;
            this.toolStripDefault.Text = "Default";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkProcessForCalculationToolStripMenuItem,
            this.logDetailsToolStripMenuItem,
            this.processLockedToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButton1.Text = "Options";
            this.toolStripDropDownButton1.DropDownOpening += new System.EventHandler(this.toolStripDropDownButton1_DropDownOpening);
            // 
            // checkProcessForCalculationToolStripMenuItem
            // 
            this.checkProcessForCalculationToolStripMenuItem.Name = "checkProcessForCalculationToolStripMenuItem";
            this.checkProcessForCalculationToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.checkProcessForCalculationToolStripMenuItem.Text = "Check Process for Calculation";
            this.checkProcessForCalculationToolStripMenuItem.Click += new System.EventHandler(this.checkProcessForCalculationToolStripMenuItem_Click);
            // 
            // logDetailsToolStripMenuItem
            // 
            this.logDetailsToolStripMenuItem.Name = "logDetailsToolStripMenuItem";
            this.logDetailsToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.logDetailsToolStripMenuItem.Text = "Log Details";
            this.logDetailsToolStripMenuItem.Click += new System.EventHandler(this.logDetailsToolStripMenuItem_Click);
            // 
            // processLockedToolStripMenuItem
            // 
            this.processLockedToolStripMenuItem.Enabled = false;
            this.processLockedToolStripMenuItem.Name = "processLockedToolStripMenuItem";
            this.processLockedToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.processLockedToolStripMenuItem.Text = "Process Locked";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // ButtonClose
            // 
            this.ButtonClose.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkConsistencyCloseToolStripMenuItem,
            this.checkConsistenceWithoutClosingToolStripMenuItem,
            this.toolStripSeparator1,
            this.cancelEditingToolStripMenuItem});
            this.ButtonClose.Image = ((System.Drawing.Image)(resources.GetObject("ButtonClose.Image")));
            this.ButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonClose.Name = "ButtonClose";
            this.ButtonClose.Size = new System.Drawing.Size(184, 22);
            this.ButtonClose.Text = "Check Consistency && Close";
            this.ButtonClose.ButtonClick += new System.EventHandler(this.OnCheckAndClose);
            // 
            // checkConsistencyCloseToolStripMenuItem
            // 
            this.checkConsistencyCloseToolStripMenuItem.Name = "checkConsistencyCloseToolStripMenuItem";
            this.checkConsistencyCloseToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.checkConsistencyCloseToolStripMenuItem.Text = "Check Consistency && Close";
            this.checkConsistencyCloseToolStripMenuItem.Click += new System.EventHandler(this.OnCheckAndClose);
            // 
            // checkConsistenceWithoutClosingToolStripMenuItem
            // 
            this.checkConsistenceWithoutClosingToolStripMenuItem.Name = "checkConsistenceWithoutClosingToolStripMenuItem";
            this.checkConsistenceWithoutClosingToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.checkConsistenceWithoutClosingToolStripMenuItem.Text = "Check Consistence Without Closing";
            this.checkConsistenceWithoutClosingToolStripMenuItem.Click += new System.EventHandler(this.checkConsistenceWithoutClosingToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(260, 6);
            // 
            // cancelEditingToolStripMenuItem
            // 
            this.cancelEditingToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cancelEditingToolStripMenuItem.Image")));
            this.cancelEditingToolStripMenuItem.Name = "cancelEditingToolStripMenuItem";
            this.cancelEditingToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.cancelEditingToolStripMenuItem.Text = "Cancel Editing";
            this.cancelEditingToolStripMenuItem.Click += new System.EventHandler(this.OnCancel);
            // 
            // imageListTabControl
            // 
            this.imageListTabControl.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabControl.ImageStream")));
            this.imageListTabControl.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTabControl.Images.SetKeyName(0, "TableHS.png");
            this.imageListTabControl.Images.SetKeyName(1, "Icon_Info.png");
            this.imageListTabControl.Images.SetKeyName(2, "Icon_Warning.png");
            this.imageListTabControl.Images.SetKeyName(3, "Icon_Error.png");
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // panels
            // 
            this.panels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panels.Location = new System.Drawing.Point(0, 25);
            this.panels.Name = "panels";
            this.panels.Size = new System.Drawing.Size(808, 221);
            this.panels.TabIndex = 4;
            // 
            // SpecificationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panels);
            this.Controls.Add(this.toolStripDefault);
            this.Name = "SpecificationControl";
            this.Size = new System.Drawing.Size(808, 246);
            this.toolStripDefault.ResumeLayout(false);
            this.toolStripDefault.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ImageList EntryImageList;
        private System.Windows.Forms.ToolStrip toolStripDefault;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem checkProcessForCalculationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logDetailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem processLockedToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSplitButton ButtonClose;
        private System.Windows.Forms.ToolStripMenuItem checkConsistenceWithoutClosingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelEditingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkConsistencyCloseToolStripMenuItem;
        private System.Windows.Forms.ImageList imageListTabControl;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.Panel panels;
    }
}
