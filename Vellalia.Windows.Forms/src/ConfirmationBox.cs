/*
 * Shows a modal confirmation dialog and returns the answer the user picked. The static ShowDialog
 * builds a fresh instance, fills in the caption and message, chooses a background colour, and can
 * hide the two "to all" buttons. It then blocks in the modal loop. Each click handler stores a
 * ConfirmationBoxResult in m_LastResult and closes the form, and ShowDialog reads that stored
 * value once the dialog returns.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// Displays a confirmation with the possibility of select the answer for all possible situations.
    /// </summary>
    public class ConfirmationBox : Form
    {
        #region Constants and Fields

        private ConfirmationBoxResult m_LastResult;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmationBox"/> class.
        /// </summary>
        protected ConfirmationBox()
        {
            InitializeComponent();
            // Cancel is the starting value, so closing the dialog without pressing a button, for
            // example from the title bar, yields Cancel.
            m_LastResult = ConfirmationBoxResult.Cancel;
        }

        #endregion  

        #region Public methods

        /// <summary>
        /// Displays a form with the given caption and description according to question and a cancel button to 
        /// confirm an delete.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message to display.</param>
        /// <param name="showToAllButtons">if set to <c>true</c> shows the to all buttons.</param>
        /// <returns>Chosen result.</returns>
        public static ConfirmationBoxResult ShowDialog(string caption, string message, bool showToAllButtons)
        {
            ConfirmationBox confDelete = new ConfirmationBox();
            confDelete.Text = caption;
            confDelete.txtMessage.Font = SystemFonts.MessageBoxFont;
            confDelete.txtMessage.Text = message;
            Color backColour = SystemColors.Control;

            // Check for Vista
            if (System.Environment.OSVersion.Version.Major > 5 && System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
            {
                // White is used only when the OS major version is above 5 and the user has visual
                // styles enabled. With major version 5, for example, the system control colour
                // stays.
                backColour = Color.White;
            }
            confDelete.panelWhite.BackColor = backColour;
            confDelete.txtMessage.BackColor = backColour;
            confDelete.pictureBox.BackColor = backColour;
            confDelete.pictureBox.Image = SystemIcons.Asterisk.ToBitmap();

            if (!showToAllButtons)
            {
                // The order of these moves matters: btnYes must take btnNo's old position before
                // btnNo moves into btnNoToAll's slot. Otherwise both buttons would end up in the
                // same place once the "to all" buttons are hidden.
                confDelete.btnYes.Location = confDelete.btnNo.Location;
                confDelete.btnNo.Location = confDelete.btnNoToAll.Location;
                confDelete.btnYesToAll.Visible = false;
                confDelete.btnNoToAll.Visible = false;
            }

            // The result is taken from LastResult after the modal loop ends, not from the
            // DialogResult that this call returns.
            confDelete.ShowDialog();
            return confDelete.LastResult;
        }

        /// <summary>
        /// Gets the last result.
        /// </summary>
        /// <value>The result.</value>
        protected ConfirmationBoxResult LastResult
        {
            get
            {
                return m_LastResult;
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// Every handler follows the same pattern: it records its result first and then calls
        /// Close. That way the value is already set when ShowDialog resumes.
        /// </summary>
        private void BtnYesClick(object sender, System.EventArgs e)
        {
            m_LastResult = ConfirmationBoxResult.Yes;
            Close();
        }

        private void BtnNoClick(object sender, System.EventArgs e)
        {
            m_LastResult = ConfirmationBoxResult.No;
            Close();
        }

        private void BtnNoToAllClick(object sender, System.EventArgs e)
        {
            m_LastResult = ConfirmationBoxResult.NoToAll;
            Close();
        }

        private void BtnCancelClick(object sender, System.EventArgs e)
        {
            m_LastResult = ConfirmationBoxResult.Cancel;
            Close();
        }

        private void BtnYesToAllClick(object sender, System.EventArgs e)
        {
            m_LastResult = ConfirmationBoxResult.YesToAll;
            Close();
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Button btnCancel;
        private Button btnNo;
        private Button btnYes;
        private TextBox txtMessage;
        private PictureBox pictureBox;
        private Panel panelWhite;
        private Button btnNoToAll;
        private Button btnYesToAll;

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

        /// <summary>
        /// Texts, sizes and positions come from the form's resources through ApplyResources. Layout
        /// is suspended until all controls have been added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmationBox));
            this.btnNoToAll = new Button();
            this.btnCancel = new Button();
            this.btnNo = new Button();
            this.btnYes = new Button();
            this.txtMessage = new TextBox();
            this.pictureBox = new PictureBox();
            this.panelWhite = new Panel();
            this.btnYesToAll = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // btnNoToAll
            // 
            resources.ApplyResources(this.btnNoToAll, "btnNoToAll");
            this.btnNoToAll.Name = "btnNoToAll";
            this.btnNoToAll.UseVisualStyleBackColor = true;
            this.btnNoToAll.Click += new System.EventHandler(this.BtnNoToAllClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.DialogResult = DialogResult.No;
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.BtnNoClick);
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.DialogResult = DialogResult.Yes;
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.BtnYesClick);
            // 
            // txtMessage
            // 
            resources.ApplyResources(this.txtMessage, "txtMessage");
            this.txtMessage.BackColor = SystemColors.Window;
            this.txtMessage.BorderStyle = BorderStyle.None;
            this.txtMessage.Cursor = Cursors.Arrow;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ShortcutsEnabled = false;
            this.txtMessage.TabStop = false;
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // panelWhite
            // 
            resources.ApplyResources(this.panelWhite, "panelWhite");
            this.panelWhite.BackColor = Color.White;
            this.panelWhite.ForeColor = SystemColors.ControlDark;
            this.panelWhite.Name = "panelWhite";
            // 
            // btnYesToAll
            // 
            resources.ApplyResources(this.btnYesToAll, "btnYesToAll");
            this.btnYesToAll.DialogResult = DialogResult.Yes;
            this.btnYesToAll.Name = "btnYesToAll";
            this.btnYesToAll.UseVisualStyleBackColor = true;
            this.btnYesToAll.Click += new System.EventHandler(this.BtnYesToAllClick);
            // 
            // ConfirmationBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnYesToAll);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNoToAll);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.panelWhite);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmationBox";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
