/*
 * Runs a wizard as a modal-style dialog. OnLoad resets every step and then shows the first one
 * through MoveTo, and MoveNext and MoveBack follow the shown step's NextStep or PreviousStep names
 * through Steps. The button handlers here only raise BackClicked, NextClicked and FinishClicked
 * and never call MoveNext or MoveBack themselves. The shown step is the only one whose
 * NextStepChanged and PreviousStepChanged are handled, and they keep Back, Next and Finish in line
 * with it. Cancel closes the form unless a CancelClicked handler objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalia.Windows.Forms.Wizard
{
    /// <summary>
    /// Form that hosts the BaseStep pages of a wizard, keyed by name in Steps. It shows one step at
    /// a time, starting with FirstStepName, and assigns itself as Wizard of the shown step only, so
    /// that only that step answers the Back, Next, Finish and Cancel buttons.
    /// </summary>
    public class BaseWizard : Form
    {
        /// <summary>
        /// Read-only reference, but callers fill it through Steps before the form loads.
        /// </summary>
        private readonly WizardStepDictionary m_Steps = new WizardStepDictionary();
        /// <summary>
        /// Empty until set; OnLoad passes it to MoveTo, which throws ArgumentException when the
        /// lookup yields no step.
        /// </summary>
        private string m_FirstStepName = "";
        /// <summary>
        /// Null until OnLoad has run, so MoveNext and MoveBack need the form to be loaded first.
        /// </summary>
        private BaseStep m_CurrentStep;

        private Panel panelHeader;
        private Label lblTitle;
        private Panel panelStep;
        private Panel panelButtons;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;
        private Button btnCancel;

        public BaseWizard()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The steps of the wizard; a step's NextStep and PreviousStep name other keys here.
        /// </summary>
        [Browsable(false)]
        public WizardStepDictionary Steps
        {
            get { return m_Steps; }
        }

        /// <summary>
        /// Name of the step shown when the wizard is first shown.
        /// </summary>
        public string FirstStepName
        {
            get { return m_FirstStepName; }
            set { m_FirstStepName = value; }
        }

        [Browsable(false)]
        public BaseStep CurrentStep
        {
            get { return m_CurrentStep; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by the buttons with the form as sender; none of them moves the wizard by itself.
        /// </summary>
        public event EventHandler BackClicked;
        public event EventHandler NextClicked;
        public event EventHandler FinishClicked;
        public event CancelEventHandler CancelClicked;

        #endregion

        #region Public methods

        /// <summary>
        /// Does not check NextStep itself; only the button state keeps an empty name from being
        /// followed.
        /// </summary>
        public void MoveNext()
        {
            MoveTo(m_CurrentStep.NextStep, StepDirection.NextStep);
        }

        public void MoveBack()
        {
            MoveTo(m_CurrentStep.PreviousStep, StepDirection.PreviousStep);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Detaches the shown step, attaches the new one, shows it and raises its ShowStep event.
        /// </summary>
        private void MoveTo(string stepName, StepDirection direction)
        {
            BaseStep step = m_Steps[stepName];
            if (step == null)
                throw new ArgumentException(string.Format("The wizard has no step '{0}'.", stepName), "stepName");

            // Detaching before attaching also keeps a step that is moved to itself from being
            // subscribed twice.
            if (m_CurrentStep != null)
            {
                m_CurrentStep.NextStepChanged -= new EventHandler(CurrentStep_StepChanged);
                m_CurrentStep.PreviousStepChanged -= new EventHandler(CurrentStep_StepChanged);
                m_CurrentStep.Wizard = null;
            }

            m_CurrentStep = step;
            m_CurrentStep.Wizard = this;
            m_CurrentStep.NextStepChanged += new EventHandler(CurrentStep_StepChanged);
            m_CurrentStep.PreviousStepChanged += new EventHandler(CurrentStep_StepChanged);

            // Only the shown step sits in the panel; the others stay in Steps and can be shown
            // again.
            panelStep.Controls.Clear();
            m_CurrentStep.Dock = DockStyle.Fill;
            panelStep.Controls.Add(m_CurrentStep);

            // Exterior pages show their own description and need no title header.
            panelHeader.Visible = m_CurrentStep.PageLayout == PageLayout.InteriorPage;
            lblTitle.Text = m_CurrentStep.StepTitle;
            // Runs after the subscriptions, so the buttons match the new step before its Show
            // handlers run.
            UpdateButtons();

            // Raised last, so handlers see the step in place; if they change NextStep or
            // PreviousStep, the subscriptions above update the buttons.
            m_CurrentStep.FireShowEvent(new ShowStepEventArgs(direction));
        }

        /// <summary>
        /// For example, PreviousStep "" with NextStep "B" and IsFinished true gives Back off, Next
        /// off, Finish on. Cancel is never disabled.
        /// </summary>
        private void UpdateButtons()
        {
            btnBack.Enabled = !string.IsNullOrEmpty(m_CurrentStep.PreviousStep);
            btnNext.Enabled = !string.IsNullOrEmpty(m_CurrentStep.NextStep) && !m_CurrentStep.IsFinished;
            btnFinish.Enabled = m_CurrentStep.IsFinished;
        }

        private void CurrentStep_StepChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Every step is reset when the wizard is first shown; then the first step is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Load handlers run here, before the steps are reset and the first step is shown.
            base.OnLoad(e);
            // Resets every step, including those that will never be shown.
            foreach (BaseStep step in m_Steps.Values)
                step.FireResetStepEvent();
            MoveTo(m_FirstStepName, StepDirection.InitialStep);
        }

        #endregion

        #region Button handlers

        private void btnBack_Click(object sender, EventArgs e)
        {
            if (BackClicked != null)
                BackClicked(this, e);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (NextClicked != null)
                NextClicked(this, e);
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            if (FinishClicked != null)
                FinishClicked(this, e);
        }

        /// <summary>
        /// A CancelClicked handler can keep the wizard open by setting Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel starts false, so with no handler the wizard closes.
            var args = new CancelEventArgs();
            if (CancelClicked != null)
                CancelClicked(this, args);
            if (!args.Cancel)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Added last, panelHeader and panelButtons are docked before panelStep, which fills what
        /// is left. The 75-pixel buttons step by 81 (170, 251, 332, 413), leaving 12 pixels to the
        /// right of Cancel in the 500-pixel width.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelHeader = new Panel();
            this.lblTitle = new Label();
            this.panelStep = new Panel();
            this.panelButtons = new Panel();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnFinish = new Button();
            this.btnCancel = new Button();
            this.panelHeader.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            //
            // panelHeader
            //
            this.panelHeader.BackColor = Color.White;
            this.panelHeader.Controls.Add(this.lblTitle);
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new Size(500, 50);
            //
            // lblTitle
            //
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new Padding(12, 0, 0, 0);
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            //
            // panelStep
            //
            this.panelStep.Dock = DockStyle.Fill;
            this.panelStep.Name = "panelStep";
            //
            // panelButtons
            //
            this.panelButtons.Controls.Add(this.btnBack);
            this.panelButtons.Controls.Add(this.btnNext);
            this.panelButtons.Controls.Add(this.btnFinish);
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new Size(500, 45);
            //
            // btnBack
            //
            this.btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnBack.Location = new Point(170, 12);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new Size(75, 23);
            this.btnBack.TabIndex = 0;
            this.btnBack.Text = "< Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            //
            // btnNext
            //
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new Point(251, 12);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(75, 23);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "Next >";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            //
            // btnFinish
            //
            this.btnFinish.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnFinish.Location = new Point(332, 12);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new Size(75, 23);
            this.btnFinish.TabIndex = 2;
            this.btnFinish.Text = "Finish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(413, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // BaseWizard
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(500, 360);
            this.Controls.Add(this.panelStep);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelHeader);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseWizard";
            this.StartPosition = FormStartPosition.CenterParent;
            this.panelHeader.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
