using System;
using System.Windows.Forms;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// Shows AppendedText after the text while the control is not focused, and strips it while
    /// focused so the user edits only the bare value.
    /// </summary>
    public class AdvancedToolStripComboBox : ToolStripComboBox
    {
        #region Constants and Fields

        private string m_AppendedText;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedToolStripComboBox"/> class.
        /// </summary>
        public AdvancedToolStripComboBox() : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedToolStripComboBox"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public AdvancedToolStripComboBox(string name) : base(name)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Processes the CMD key.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="keyData">The key data.</param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            // OnLeave is called directly so Leave subscribers see the commit, but the suffix is
            // added there only if the control is not focused.
            if (keyData == Keys.Return)
            {
                SelectedItem = Text;
                OnLeave(new EventArgs());
                SelectAll();
            }
            return base.ProcessCmdKey(ref m, keyData);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the appended text.
        /// </summary>
        /// <value>The appended text.</value>
        public string AppendedText
        {
            get
            {
                return m_AppendedText;
            }
            set
            {
                // The old suffix is removed while the field still holds it, because
                // RemoveAdditionalText searches for the current value; swapping the order would
                // leave the old suffix in Text.
                if (m_AppendedText != value)
                {
                    RemoveAdditionalText();
                    m_AppendedText = value;
                    AddAdditionalText();
                }
            }
        }


        #endregion

        #region Event Overrides

        /// <summary>
        /// See <see cref="Control.OnLeave"/>
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            AddAdditionalText();
        }

        /// <summary>
        /// See base class.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            RemoveAdditionalText();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Inserts the additional text.
        /// </summary>
        private void AddAdditionalText()
        {            
            // Setting Text below re-enters this method through the Text setter; the Contains check
            // stops that recursion and also keeps the suffix from being added twice.
            if (!string.IsNullOrEmpty(AppendedText) && Focused == false && !Text.Contains(m_AppendedText))
            {
                Text = Text + AppendedText;
            }
        }

        /// <summary>
        /// Removes the additional text.
        /// </summary>
        private void RemoveAdditionalText()
        {
            if (!string.IsNullOrEmpty(AppendedText) && Text.Contains(AppendedText))
            {
                // Only the first occurrence is removed, e.g. text "10 %" with suffix " %" becomes
                // "10".
                base.Text = Text.Remove(Text.IndexOf(AppendedText), AppendedText.Length);
            }
        }


        #endregion

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get
            {
                // The suffix is stripped whether or not the control is focused, so Value is the
                // bare text in both states.
                if (!string.IsNullOrEmpty(AppendedText) && Text.Contains(AppendedText))
                {
                    return Text.Remove(Text.IndexOf(AppendedText), AppendedText.Length);
                }

                return Text;
            }
            set
            {
                Text = value;
                if (!Focused)
                {
                    AddAdditionalText();
                }
            }
        }

        /// <summary>
        /// Gets and sets the Text property.
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Every assignment, including the one in AddAdditionalText, passes through here.
                base.Text = value;
                AddAdditionalText();
            }
        }

        /// <summary>
        /// Selecting an item replaces the text with the bare item text, so the suffix is applied
        /// again.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            AddAdditionalText();
        }
    }
}
