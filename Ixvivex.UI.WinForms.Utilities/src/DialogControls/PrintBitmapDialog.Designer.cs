namespace Ixvivex.UI.WinForms.Utilities.DialogControls
{
	partial class PrintBitmapDialog
	{
		private System.ComponentModel.IContainer components;

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//----------------------------------------------------------------
		//
		//----------------------------------------------------------------
		private void InitializeComponent()
		{
			var resources												= new System.ComponentModel.ComponentResourceManager(typeof(PrintBitmapDialog));
			this.labelPrinter											= new System.Windows.Forms.Label();
			this.m_ComboBoxPrinter										= new System.Windows.Forms.ComboBox();
			this.groupBoxPaper											= new System.Windows.Forms.GroupBox();
			this.m_ComboBoxPaperResolution								= new System.Windows.Forms.ComboBox();
			this.labelPaperResolution									= new System.Windows.Forms.Label();
			this.m_ComboBoxPaperSource									= new System.Windows.Forms.ComboBox();
			this.m_ComboBoxPaperSize									= new System.Windows.Forms.ComboBox();
			this.labelPaperSize											= new System.Windows.Forms.Label();
			this.labelPaperSource										= new System.Windows.Forms.Label();
			this.groupBoxOrientation									= new System.Windows.Forms.GroupBox();
			this.m_RadioButtonOrientationHorizontal						= new System.Windows.Forms.RadioButton();
			this.m_RadioButtonOrientationVertical						= new System.Windows.Forms.RadioButton();
			this.groupBoxMargins										= new System.Windows.Forms.GroupBox();
			this.m_NumericUpDownMarginsBottom							= new System.Windows.Forms.NumericUpDown();
			this.m_NumericUpDownMarginsTop								= new System.Windows.Forms.NumericUpDown();
			this.m_NumericUpDownMarginsRight							= new System.Windows.Forms.NumericUpDown();
			this.m_NumericUpDownMarginsLeft								= new System.Windows.Forms.NumericUpDown();
			this.labelMarginsBottom										= new System.Windows.Forms.Label();
			this.labelMarginsRight										= new System.Windows.Forms.Label();
			this.labelMarginsTop										= new System.Windows.Forms.Label();
			this.labelMarginsLeft										= new System.Windows.Forms.Label();
			this.groupBoxAddFooterHeader								= new System.Windows.Forms.GroupBox();
			this.m_ButtonHeaderFooterUpdate								= new System.Windows.Forms.Button();
			this.m_RichTextBoxAddFooter									= new System.Windows.Forms.RichTextBox();
			this.m_RichTextBoxAddHeader									= new System.Windows.Forms.RichTextBox();
			this.labelEditFooter										= new System.Windows.Forms.Label();
			this.labelEditHeader										= new System.Windows.Forms.Label();
			this.m_PrinterSetupDialog									= new System.Windows.Forms.PrintDialog();
			this.m_PrintDocument										= new System.Drawing.Printing.PrintDocument();
			this.groupBoxPreview										= new System.Windows.Forms.GroupBox();
			this.labelPreviewZoom										= new System.Windows.Forms.Label();
			this.m_ComboBoxPreviewZoom									= new System.Windows.Forms.ComboBox();
			this.m_ButtonPreviewPagesOne								= new System.Windows.Forms.Button();
			this.m_ComboBoxPreviewAlignment								= new System.Windows.Forms.ComboBox();
			this.m_ButtonPreviewPagesTwo								= new System.Windows.Forms.Button();
			this.labelPreviewAlignment									= new System.Windows.Forms.Label();
			this.m_PrintPreviewControl									= new System.Windows.Forms.PrintPreviewControl();
			this.m_ButtonPreviewPagesFour								= new System.Windows.Forms.Button();
			this.m_ButtonPreviewPagesEight								= new System.Windows.Forms.Button();
			this.m_NumericUpDownPreviewCurrentPage						= new System.Windows.Forms.NumericUpDown();
			this.labelPreviewCurrentPage								= new System.Windows.Forms.Label();
			this.groupBoxPaper.SuspendLayout();
			this.groupBoxOrientation.SuspendLayout();
			this.groupBoxMargins.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownMarginsBottom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownMarginsTop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownMarginsRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownMarginsLeft)).BeginInit();
			this.groupBoxAddFooterHeader.SuspendLayout();
			this.groupBoxPreview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownPreviewCurrentPage)).BeginInit();
			this.SuspendLayout();
			// 
			// labelPrinter
			// 
			resources.ApplyResources(this.labelPrinter, "labelPrinter");
			this.labelPrinter.Name										= "labelPrinter";
			// 
			// m_ComboBoxPrinter
			// 
			this.m_ComboBoxPrinter.DropDownStyle						= System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_ComboBoxPrinter, "m_ComboBoxPrinter");
			this.m_ComboBoxPrinter.Name									= "m_ComboBoxPrinter";
			this.m_ComboBoxPrinter.SelectedIndexChanged					+= this.ComboBoxPrinter_SelectedIndexChanged;
			// 
			// groupBoxPaper
			// 
			this.groupBoxPaper.Controls.Add(this.m_ComboBoxPaperResolution);
			this.groupBoxPaper.Controls.Add(this.labelPaperResolution);
			this.groupBoxPaper.Controls.Add(this.m_ComboBoxPaperSource);
			this.groupBoxPaper.Controls.Add(this.m_ComboBoxPaperSize);
			this.groupBoxPaper.Controls.Add(this.labelPaperSize);
			this.groupBoxPaper.Controls.Add(this.labelPaperSource);
			resources.ApplyResources(this.groupBoxPaper, "groupBoxPaper");
			this.groupBoxPaper.Name										= "groupBoxPaper";
			this.groupBoxPaper.TabStop									= false;
			// 
			// m_ComboBoxPaperResolution
			// 
			this.m_ComboBoxPaperResolution.DropDownStyle				= System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ComboBoxPaperResolution.FormattingEnabled			= true;
			resources.ApplyResources(this.m_ComboBoxPaperResolution, "m_ComboBoxPaperResolution");
			this.m_ComboBoxPaperResolution.Name							= "m_ComboBoxPaperResolution";
			// 
			// labelPaperResolution
			// 
			resources.ApplyResources(this.labelPaperResolution, "labelPaperResolution");
			this.labelPaperResolution.Name								= "labelPaperResolution";
			// 
			// m_ComboBoxPaperSource
			// 
			this.m_ComboBoxPaperSource.DropDownStyle					= System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_ComboBoxPaperSource, "m_ComboBoxPaperSource");
			this.m_ComboBoxPaperSource.Name								= "m_ComboBoxPaperSource";
			// 
			// m_ComboBoxPaperSize
			// 
			this.m_ComboBoxPaperSize.DropDownStyle						= System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_ComboBoxPaperSize, "m_ComboBoxPaperSize");
			this.m_ComboBoxPaperSize.Name								= "m_ComboBoxPaperSize";
			// 
			// labelPaperSize
			// 
			resources.ApplyResources(this.labelPaperSize, "labelPaperSize");
			this.labelPaperSize.Name									= "labelPaperSize";
			// 
			// labelPaperSource
			// 
			resources.ApplyResources(this.labelPaperSource, "labelPaperSource");
			this.labelPaperSource.Name									= "labelPaperSource";
			// 
			// groupBoxOrientation
			// 
			this.groupBoxOrientation.Controls.Add(this.m_RadioButtonOrientationHorizontal);
			this.groupBoxOrientation.Controls.Add(this.m_RadioButtonOrientationVertical);
			resources.ApplyResources(this.groupBoxOrientation, "groupBoxOrientation");
			this.groupBoxOrientation.Name								= "groupBoxOrientation";
			this.groupBoxOrientation.TabStop							= false;
			// 
			// m_RadioButtonOrientationHorizontal
			// 
			resources.ApplyResources(this.m_RadioButtonOrientationHorizontal, "m_RadioButtonOrientationHorizontal");
			this.m_RadioButtonOrientationHorizontal.Name				= "m_RadioButtonOrientationHorizontal";
			this.m_RadioButtonOrientationHorizontal.TabStop				= true;
			this.m_RadioButtonOrientationHorizontal.UseVisualStyleBackColor= true;
			// 
			// m_RadioButtonOrientationVertical
			// 
			resources.ApplyResources(this.m_RadioButtonOrientationVertical, "m_RadioButtonOrientationVertical");
			this.m_RadioButtonOrientationVertical.Name					= "m_RadioButtonOrientationVertical";
			this.m_RadioButtonOrientationVertical.TabStop				= true;
			this.m_RadioButtonOrientationVertical.UseVisualStyleBackColor= true;
			// 
			// groupBoxMargins
			// 
			this.groupBoxMargins.Controls.Add(this.m_NumericUpDownMarginsBottom);
			this.groupBoxMargins.Controls.Add(this.m_NumericUpDownMarginsTop);
			this.groupBoxMargins.Controls.Add(this.m_NumericUpDownMarginsRight);
			this.groupBoxMargins.Controls.Add(this.m_NumericUpDownMarginsLeft);
			this.groupBoxMargins.Controls.Add(this.labelMarginsBottom);
			this.groupBoxMargins.Controls.Add(this.labelMarginsRight);
			this.groupBoxMargins.Controls.Add(this.labelMarginsTop);
			this.groupBoxMargins.Controls.Add(this.labelMarginsLeft);
			resources.ApplyResources(this.groupBoxMargins, "groupBoxMargins");
			this.groupBoxMargins.Name									= "groupBoxMargins";
			this.groupBoxMargins.TabStop								= false;
			// 
			// m_NumericUpDownMarginsBottom
			// 
			resources.ApplyResources(this.m_NumericUpDownMarginsBottom, "m_NumericUpDownMarginsBottom");
			this.m_NumericUpDownMarginsBottom.Maximum					= new decimal(new int[] {9999, 0, 0, 0});
			this.m_NumericUpDownMarginsBottom.Name						= "m_NumericUpDownMarginsBottom";
			this.m_NumericUpDownMarginsBottom.ValueChanged				+= this.NumericUpDownMarginsBottom_ValueChanged;
			// 
			// m_NumericUpDownMarginsTop
			// 
			resources.ApplyResources(this.m_NumericUpDownMarginsTop, "m_NumericUpDownMarginsTop");
			this.m_NumericUpDownMarginsTop.Maximum						= new decimal(new int[] {9999, 0, 0, 0});
			this.m_NumericUpDownMarginsTop.Name							= "m_NumericUpDownMarginsTop";
			this.m_NumericUpDownMarginsTop.ValueChanged					+= this.NumericUpDownMarginsTop_ValueChanged;
			// 
			// m_NumericUpDownMarginsRight
			// 
			resources.ApplyResources(this.m_NumericUpDownMarginsRight, "m_NumericUpDownMarginsRight");
			this.m_NumericUpDownMarginsRight.Maximum					= new decimal(new int[] {9999, 0, 0, 0});
			this.m_NumericUpDownMarginsRight.Name						= "m_NumericUpDownMarginsRight";
			this.m_NumericUpDownMarginsRight.ValueChanged				+= this.NumericUpDownMarginsRight_ValueChanged;
			// 
			// m_NumericUpDownMarginsLeft
			// 
			resources.ApplyResources(this.m_NumericUpDownMarginsLeft, "m_NumericUpDownMarginsLeft");
			this.m_NumericUpDownMarginsLeft.Maximum						= new decimal(new int[] {9999, 0, 0, 0});
			this.m_NumericUpDownMarginsLeft.Name						= "m_NumericUpDownMarginsLeft";
			this.m_NumericUpDownMarginsLeft.ValueChanged				+= this.NumericUpDownMarginsLeft_ValueChanged;
			// 
			// labelMarginsBottom
			// 
			resources.ApplyResources(this.labelMarginsBottom, "labelMarginsBottom");
			this.labelMarginsBottom.Name								= "labelMarginsBottom";
			// 
			// labelMarginsRight
			// 
			resources.ApplyResources(this.labelMarginsRight, "labelMarginsRight");
			this.labelMarginsRight.Name									= "labelMarginsRight";
			// 
			// labelMarginsTop
			// 
			resources.ApplyResources(this.labelMarginsTop, "labelMarginsTop");
			this.labelMarginsTop.Name									= "labelMarginsTop";
			// 
			// labelMarginsLeft
			// 
			resources.ApplyResources(this.labelMarginsLeft, "labelMarginsLeft");
			this.labelMarginsLeft.Name									= "labelMarginsLeft";
			// 
			// groupBoxAddFooterHeader
			// 
			this.groupBoxAddFooterHeader.Controls.Add(this.m_ButtonHeaderFooterUpdate);
			this.groupBoxAddFooterHeader.Controls.Add(this.m_RichTextBoxAddFooter);
			this.groupBoxAddFooterHeader.Controls.Add(this.m_RichTextBoxAddHeader);
			this.groupBoxAddFooterHeader.Controls.Add(this.labelEditFooter);
			this.groupBoxAddFooterHeader.Controls.Add(this.labelEditHeader);
			resources.ApplyResources(this.groupBoxAddFooterHeader, "groupBoxAddFooterHeader");
			this.groupBoxAddFooterHeader.Name							= "groupBoxAddFooterHeader";
			this.groupBoxAddFooterHeader.TabStop						= false;
			// 
			// m_ButtonHeaderFooterUpdate
			// 
			resources.ApplyResources(this.m_ButtonHeaderFooterUpdate, "m_ButtonHeaderFooterUpdate");
			this.m_ButtonHeaderFooterUpdate.Name						= "m_ButtonHeaderFooterUpdate";
			this.m_ButtonHeaderFooterUpdate.UseVisualStyleBackColor		= true;
			this.m_ButtonHeaderFooterUpdate.Click				+= this.ButtonHeaderFooterUpdate_Click;
			// 
			// m_RichTextBoxAddFooter
			// 
			resources.ApplyResources(this.m_RichTextBoxAddFooter, "m_RichTextBoxAddFooter");
			this.m_RichTextBoxAddFooter.Name							= "m_RichTextBoxAddFooter";
			this.m_RichTextBoxAddFooter.TextChanged						+= this.RichTextBoxAddFooter_TextChanged;
			// 
			// m_RichTextBoxAddHeader
			// 
			resources.ApplyResources(this.m_RichTextBoxAddHeader, "m_RichTextBoxAddHeader");
			this.m_RichTextBoxAddHeader.Name							= "m_RichTextBoxAddHeader";
			this.m_RichTextBoxAddHeader.TextChanged						+= this.RichTextBoxAddHeader_TextChanged;
			// 
			// labelEditFooter
			// 
			resources.ApplyResources(this.labelEditFooter, "labelEditFooter");
			this.labelEditFooter.Name									= "labelEditFooter";
			// 
			// labelEditHeader
			// 
			resources.ApplyResources(this.labelEditHeader, "labelEditHeader");
			this.labelEditHeader.Name									= "labelEditHeader";
			// 
			// m_PrinterSetupDialog
			// 
			this.m_PrinterSetupDialog.Document							= this.m_PrintDocument;
			this.m_PrinterSetupDialog.UseEXDialog						= true;
			// 
			// m_PrintDocument
			// 
			this.m_PrintDocument.BeginPrint								+= this.BeginPrintEvent;
			this.m_PrintDocument.PrintPage								+= this.PrintPageEvent;
			// 
			// groupBoxPreview
			// 
			this.groupBoxPreview.Controls.Add(this.labelPreviewZoom);
			this.groupBoxPreview.Controls.Add(this.m_ComboBoxPreviewZoom);
			this.groupBoxPreview.Controls.Add(this.m_ButtonPreviewPagesOne);
			this.groupBoxPreview.Controls.Add(this.m_ComboBoxPreviewAlignment);
			this.groupBoxPreview.Controls.Add(this.m_ButtonPreviewPagesTwo);
			this.groupBoxPreview.Controls.Add(this.labelPreviewAlignment);
			this.groupBoxPreview.Controls.Add(this.m_PrintPreviewControl);
			this.groupBoxPreview.Controls.Add(this.m_ButtonPreviewPagesFour);
			this.groupBoxPreview.Controls.Add(this.m_ButtonPreviewPagesEight);
			this.groupBoxPreview.Controls.Add(this.m_NumericUpDownPreviewCurrentPage);
			this.groupBoxPreview.Controls.Add(this.labelPreviewCurrentPage);
			resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
			this.groupBoxPreview.Name									= "groupBoxPreview";
			this.groupBoxPreview.TabStop								= false;
			// 
			// labelPreviewZoom
			// 
			resources.ApplyResources(this.labelPreviewZoom, "labelPreviewZoom");
			this.labelPreviewZoom.Name									= "labelPreviewZoom";
			// 
			// m_ComboBoxPreviewZoom
			// 
			this.m_ComboBoxPreviewZoom.DropDownStyle					= System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_ComboBoxPreviewZoom, "m_ComboBoxPreviewZoom");
			this.m_ComboBoxPreviewZoom.Name								= "m_ComboBoxPreviewZoom";
			// 
			// m_ButtonPreviewPagesOne
			// 
			resources.ApplyResources(this.m_ButtonPreviewPagesOne, "m_ButtonPreviewPagesOne");
			this.m_ButtonPreviewPagesOne.Name							= "m_ButtonPreviewPagesOne";
			this.m_ButtonPreviewPagesOne.UseVisualStyleBackColor		= true;
			this.m_ButtonPreviewPagesOne.Click							+= this.ButtonPreviewPagesOne_Click;
			// 
			// m_ComboBoxPreviewAlignment
			// 
			this.m_ComboBoxPreviewAlignment.DropDownStyle				= System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_ComboBoxPreviewAlignment, "m_ComboBoxPreviewAlignment");
			this.m_ComboBoxPreviewAlignment.Name						= "m_ComboBoxPreviewAlignment";
			// 
			// m_ButtonPreviewPagesTwo
			// 
			resources.ApplyResources(this.m_ButtonPreviewPagesTwo, "m_ButtonPreviewPagesTwo");
			this.m_ButtonPreviewPagesTwo.Name							= "m_ButtonPreviewPagesTwo";
			this.m_ButtonPreviewPagesTwo.UseVisualStyleBackColor		= true;
			this.m_ButtonPreviewPagesTwo.Click							+= this.ButtonPreviewPagesTwo_Click;
			// 
			// labelPreviewAlignment
			// 
			resources.ApplyResources(this.labelPreviewAlignment, "labelPreviewAlignment");
			this.labelPreviewAlignment.Name								= "labelPreviewAlignment";
			// 
			// m_PrintPreviewControl
			// 
			this.m_PrintPreviewControl.AutoZoom							= false;
			this.m_PrintPreviewControl.Document							= this.m_PrintDocument;
			resources.ApplyResources(this.m_PrintPreviewControl, "m_PrintPreviewControl");
			this.m_PrintPreviewControl.Name								= "m_PrintPreviewControl";
			this.m_PrintPreviewControl.Zoom								= 0.30795551753635586D;
			// 
			// m_ButtonPreviewPagesFour
			// 
			resources.ApplyResources(this.m_ButtonPreviewPagesFour, "m_ButtonPreviewPagesFour");
			this.m_ButtonPreviewPagesFour.Name							= "m_ButtonPreviewPagesFour";
			this.m_ButtonPreviewPagesFour.UseVisualStyleBackColor		= true;
			this.m_ButtonPreviewPagesFour.Click							+= this.ButtonPreviewPagesFour_Click;
			// 
			// m_ButtonPreviewPagesEight
			// 
			resources.ApplyResources(this.m_ButtonPreviewPagesEight, "m_ButtonPreviewPagesEight");
			this.m_ButtonPreviewPagesEight.Name							= "m_ButtonPreviewPagesEight";
			this.m_ButtonPreviewPagesEight.UseVisualStyleBackColor		= true;
			this.m_ButtonPreviewPagesEight.Click						+= this.ButtonPreviewPagesEight_Click;
			// 
			// m_NumericUpDownPreviewCurrentPage
			// 
			resources.ApplyResources(this.m_NumericUpDownPreviewCurrentPage, "m_NumericUpDownPreviewCurrentPage");
			this.m_NumericUpDownPreviewCurrentPage.Name					= "m_NumericUpDownPreviewCurrentPage";
			this.m_NumericUpDownPreviewCurrentPage.ValueChanged			+= this.NumericUpDownPreviewCurrentPage_ValueChanged;
			// 
			// labelPreviewCurrentPage
			// 
			resources.ApplyResources(this.labelPreviewCurrentPage, "labelPreviewCurrentPage");
			this.labelPreviewCurrentPage.Name							= "labelPreviewCurrentPage";
			// 
			// PrintBitmapDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode											= System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxPreview);
			this.Controls.Add(this.groupBoxAddFooterHeader);
			this.Controls.Add(this.groupBoxMargins);
			this.Controls.Add(this.groupBoxOrientation);
			this.Controls.Add(this.groupBoxPaper);
			this.Controls.Add(this.m_ComboBoxPrinter);
			this.Controls.Add(this.labelPrinter);
			this.Name													= "PrintBitmapDialog";
			this.groupBoxPaper.ResumeLayout(false);
			this.groupBoxPaper.PerformLayout();
			this.groupBoxOrientation.ResumeLayout(false);
			this.groupBoxOrientation.PerformLayout();
			this.groupBoxMargins.ResumeLayout(false);
			this.groupBoxMargins.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownMarginsBottom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownMarginsTop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownMarginsRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownMarginsLeft)).EndInit();
			this.groupBoxAddFooterHeader.ResumeLayout(false);
			this.groupBoxAddFooterHeader.PerformLayout();
			this.groupBoxPreview.ResumeLayout(false);
			this.groupBoxPreview.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDownPreviewCurrentPage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region Private Data Members
		//==================================================================================
		private System.Windows.Forms.Label labelPrinter;
		private System.Windows.Forms.ComboBox m_ComboBoxPrinter;
		private System.Windows.Forms.GroupBox groupBoxPaper;
		private System.Windows.Forms.ComboBox m_ComboBoxPaperSource;
		private System.Windows.Forms.ComboBox m_ComboBoxPaperSize;
		private System.Windows.Forms.Label labelPaperSize;
		private System.Windows.Forms.Label labelPaperSource;
		private System.Windows.Forms.GroupBox groupBoxOrientation;
		private System.Windows.Forms.RadioButton m_RadioButtonOrientationVertical;
		private System.Windows.Forms.RadioButton m_RadioButtonOrientationHorizontal;
		private System.Windows.Forms.GroupBox groupBoxMargins;
		private System.Windows.Forms.NumericUpDown m_NumericUpDownMarginsTop;
		private System.Windows.Forms.NumericUpDown m_NumericUpDownMarginsRight;
		private System.Windows.Forms.NumericUpDown m_NumericUpDownMarginsLeft;
		private System.Windows.Forms.Label labelMarginsBottom;
		private System.Windows.Forms.Label labelMarginsRight;
		private System.Windows.Forms.Label labelMarginsTop;
		private System.Windows.Forms.Label labelMarginsLeft;
		private System.Windows.Forms.NumericUpDown m_NumericUpDownMarginsBottom;
		private System.Windows.Forms.GroupBox groupBoxAddFooterHeader;
		private System.Windows.Forms.Label labelEditFooter;
		private System.Windows.Forms.Label labelEditHeader;
		private System.Windows.Forms.PrintDialog m_PrinterSetupDialog;
		private System.Drawing.Printing.PrintDocument m_PrintDocument;
		private System.Windows.Forms.GroupBox groupBoxPreview;
		private System.Windows.Forms.Label labelPreviewZoom;
		private System.Windows.Forms.ComboBox m_ComboBoxPreviewZoom;
		private System.Windows.Forms.Button m_ButtonPreviewPagesOne;
		private System.Windows.Forms.ComboBox m_ComboBoxPreviewAlignment;
		private System.Windows.Forms.Button m_ButtonPreviewPagesTwo;
		private System.Windows.Forms.Label labelPreviewAlignment;
		private System.Windows.Forms.PrintPreviewControl m_PrintPreviewControl;
		private System.Windows.Forms.Button m_ButtonPreviewPagesFour;
		private System.Windows.Forms.Button m_ButtonPreviewPagesEight;
		private System.Windows.Forms.NumericUpDown m_NumericUpDownPreviewCurrentPage;
		private System.Windows.Forms.Label labelPreviewCurrentPage;
		private System.Windows.Forms.RichTextBox m_RichTextBoxAddFooter;
		private System.Windows.Forms.RichTextBox m_RichTextBoxAddHeader;
		private System.Windows.Forms.Label labelPaperResolution;
		private System.Windows.Forms.ComboBox m_ComboBoxPaperResolution;
		private System.Windows.Forms.Button m_ButtonHeaderFooterUpdate;
		#endregion
	}
}
