/*
 * A fixed-border dialog that asks for one line of text under a header label, with OK and Cancel
 * buttons that close it with their DialogResult and also serve as the form's AcceptButton and
 * CancelButton. The label-and-title constructor wraps the header to the label's designed width and
 * resizes the form to fit it. Line trims surrounding whitespace both when read and when written,
 * and every activation reselects the text box contents.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalia.Windows.Forms.Dialogs
{
	public class EditLineDialog : Form
	{
		private IContainer components;
		private Label labelHeader;
		private TextBox textBoxText;
		private Panel panelBottom;
		private Button buttonCancel;
		private Button buttonOk;
		private Panel panelClient;

		public EditLineDialog()
		{
			InitializeComponent();
		}

		public EditLineDialog(string label, string title) 
			: this()
		{
			labelHeader.AutoSize = false;
			// A height of 0 leaves height unlimited, so once AutoSize is back on the label wraps
			// at its designed width and grows downward.
			labelHeader.MaximumSize = new Size(labelHeader.Width, 0);
			labelHeader.Text = label;
			labelHeader.AutoSize = true;
			// The form height is set to the text box's bottom edge plus one pixel plus the button
			// panel, so the panel sits just below the text box.
			ClientSize = new Size(ClientSize.Width,
				textBoxText.Bottom + 1 + panelBottom.Height);
			Text = title;
		}

		public string Line
		{
			get { return textBoxText.Text.Trim(); }
			set { textBoxText.Text = value.Trim();  }
		}

		#region Fixes

		private void EditLineDialog_Activated(object sender, EventArgs e)
		{
			textBoxText.SelectAll();
			textBoxText.Focus();
		}
		#endregion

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

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditLineDialog));
            labelHeader = new System.Windows.Forms.Label();
            textBoxText = new System.Windows.Forms.TextBox();
            panelBottom = new System.Windows.Forms.Panel();
            buttonCancel = new System.Windows.Forms.Button();
            buttonOk = new System.Windows.Forms.Button();
            panelClient = new System.Windows.Forms.Panel();
            panelBottom.SuspendLayout();
            panelClient.SuspendLayout();
            SuspendLayout();
            // 
            // labelHeader
            // 
            resources.ApplyResources(labelHeader, "labelHeader");
            labelHeader.Name = "labelHeader";
            // 
            // textBoxText
            // 
            resources.ApplyResources(textBoxText, "textBoxText");
            textBoxText.Name = "textBoxText";
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Controls.Add(buttonOk);
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.Name = "panelBottom";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOk.Name = "buttonOk";
            buttonOk.UseVisualStyleBackColor = true;
            // 
            // panelClient
            // 
            panelClient.Controls.Add(textBoxText);
            panelClient.Controls.Add(labelHeader);
            resources.ApplyResources(panelClient, "panelClient");
            panelClient.Name = "panelClient";
            // 
            // EditLineDialog
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(panelClient);
            Controls.Add(panelBottom);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "EditLineDialog";
            ShowIcon = false;
            Activated += new System.EventHandler(EditLineDialog_Activated);
            panelBottom.ResumeLayout(false);
            panelClient.ResumeLayout(false);
            panelClient.PerformLayout();
            ResumeLayout(false);
        }
		#endregion
	}
}
