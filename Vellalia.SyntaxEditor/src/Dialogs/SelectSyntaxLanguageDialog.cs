/*
 * Lets the user pick one syntax language from a list and returns it, or returns the language it
 * was opened with when the form closes without OK. The read-only text box is the only store of the
 * current choice: list selection writes into it and the result is read from it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalia.SyntaxEditor.Dialogs
{
    internal class SelectSyntaxLanguageDialog : Form
    {
        /// <summary>
        /// Kept apart from the text box so a dismissed dialog can give back the starting value.
        /// </summary>
        private string oldSelectedLanguage;

        public SelectSyntaxLanguageDialog(string selectedLanguage, string[] availableLanguages)
        {
            this.InitializeComponent();

            this.oldSelectedLanguage = selectedLanguage;
            this.m_SelectedLanguage = selectedLanguage;

            // Items whose text equals the starting language, compared ordinally, are preselected;
            // a starting language absent from the list leaves nothing selected but still appears
            // in the text box.
            foreach (var lang in availableLanguages)
            {
                var item = this.lstAvailableSyntaxLanguages.Items.Add(lang);
                if (lang == this.m_SelectedLanguage)
                {
                    item.Selected = true;
                }
            }
        }

        private string m_SelectedLanguage
        {
            get
            {
                return this.txtSelectedSyntaxLanguage.Text;
            }
            set
            {
                this.txtSelectedSyntaxLanguage.Text = value;
            }
        }

        /// <summary>
        /// Runs for deselection as well as selection, so the box holds the text of whichever item
        /// changed last.
        /// </summary>
        private void lstAvailableSyntaxLanguages_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            this.m_SelectedLanguage = e.Item.Text;
        }

        public string SelectSyntaxLanguage()
        {
            if (this.ShowDialog() == DialogResult.OK)
            {
                return this.m_SelectedLanguage;
            }
            else
            {
                return this.oldSelectedLanguage;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private ListView lstAvailableSyntaxLanguages;
        private TextBox txtSelectedSyntaxLanguage;
        private Label lblSelectedSyntaxLanguage;
        private Label lblAvailableSyntaxLanguages;
        private Button btnOk;
        private ColumnHeader Languages;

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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSyntaxLanguageDialog));
            this.lstAvailableSyntaxLanguages = new System.Windows.Forms.ListView();
            this.Languages = new System.Windows.Forms.ColumnHeader();
            this.txtSelectedSyntaxLanguage = new System.Windows.Forms.TextBox();
            this.lblSelectedSyntaxLanguage = new System.Windows.Forms.Label();
            this.lblAvailableSyntaxLanguages = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstAvailableSyntaxLanguages
            // 
            resources.ApplyResources(this.lstAvailableSyntaxLanguages, "lstAvailableSyntaxLanguages");
            this.lstAvailableSyntaxLanguages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Languages});
            this.lstAvailableSyntaxLanguages.Name = "lstAvailableSyntaxLanguages";
            this.lstAvailableSyntaxLanguages.UseCompatibleStateImageBehavior = false;
            this.lstAvailableSyntaxLanguages.View = System.Windows.Forms.View.Details;
            this.lstAvailableSyntaxLanguages.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstAvailableSyntaxLanguages_ItemSelectionChanged);
            // 
            // Languages
            // 
            resources.ApplyResources(this.Languages, "Languages");
            // 
            // txtSelectedSyntaxLanguage
            // 
            resources.ApplyResources(this.txtSelectedSyntaxLanguage, "txtSelectedSyntaxLanguage");
            this.txtSelectedSyntaxLanguage.Name = "txtSelectedSyntaxLanguage";
            this.txtSelectedSyntaxLanguage.ReadOnly = true;
            // 
            // lblSelectedSyntaxLanguage
            // 
            resources.ApplyResources(this.lblSelectedSyntaxLanguage, "lblSelectedSyntaxLanguage");
            this.lblSelectedSyntaxLanguage.Name = "lblSelectedSyntaxLanguage";
            // 
            // lblAvailableSyntaxLanguages
            // 
            resources.ApplyResources(this.lblAvailableSyntaxLanguages, "lblAvailableSyntaxLanguages");
            this.lblAvailableSyntaxLanguages.Name = "lblAvailableSyntaxLanguages";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // SelectSyntaxLanguageDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblAvailableSyntaxLanguages);
            this.Controls.Add(this.lblSelectedSyntaxLanguage);
            this.Controls.Add(this.txtSelectedSyntaxLanguage);
            this.Controls.Add(this.lstAvailableSyntaxLanguages);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectSyntaxLanguageDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }

}
