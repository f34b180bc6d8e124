/*
 * Windows form that shows progress through a status label, a message label and a progress bar,
 * passing texts and range straight to those controls. Its setters skip unchanged values and keep
 * the bar's constraints: Value raises Maximum when needed, a zero Maximum hides the bar, and
 * Marquee needs a nonzero Maximum.
 */
using System;
using System.Windows.Forms;
using Ixvivex.UI.Progress;
using ProgressBarStyle = Ixvivex.UI.Progress.ProgressBarStyle;

namespace Ixvivex.UI.WinForms.Internal.Progress
{
    public partial class ProgressDialog : Form, IOperationProgressDisplay
    {
        public ProgressDialog()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return m_StatusLabel.Text; }
            set
            {
                // Assigned only on change, so frequent refreshes leave an unchanged label alone.
                if (m_StatusLabel.Text != value)
                {
                    m_StatusLabel.Text = value;
                }
            }
        }

        public int Minimum
        {
            get { return m_ProgressBar.Minimum; }
            set
            {
                if (m_ProgressBar.Minimum != value)
                {
                    m_ProgressBar.Minimum = value;
                }
            }
        }

        public int Maximum
        {
            get { return m_ProgressBar.Maximum; }
            set
            {
                int newValue = value;
                if (Style == ProgressBarStyle.Marquee && value == 0)
                {
                    // Marquee requires Maximum != 0
                    newValue = 100;
                }
                // Visibility is updated only when the stored maximum actually changes.
                if (m_ProgressBar.Maximum != newValue)
                {
                    m_ProgressBar.Maximum = newValue;
                    UpdateProgressBarVisibilityDependingOnMaximum();
                }
            }
        }

        private void UpdateProgressBarVisibilityDependingOnMaximum()
        {
            // A zero Maximum leaves no range to show, so the bar is hidden; any other value shows
            // it.
            m_ProgressBar.Visible = m_ProgressBar.Maximum != 0;
        }

        public int Value
        {
            get { return m_ProgressBar.Value; }
            set
            {
                if (m_ProgressBar.Value != value)
                {
                    // A ProgressBar rejects a Value above its Maximum, so Maximum is raised first;
                    // for example, Maximum 50 with Value 60 sets Maximum to 60, then Value to 60.
                    if (value > Maximum)
                    {
                        Maximum = value;
                    }
                    m_ProgressBar.Value = value;
                }
            }
        }

        public string Message
        {
            get { return m_MessageLabel.Text; }
            set
            {
                if (m_MessageLabel.Text != value)
                {
                    m_MessageLabel.Text = value;
                }
            }
        }

        public ProgressBarStyle Style
        {
            get { return ConvertToIxvivexEnum(m_ProgressBar.Style); }
            set
            {
                // Checked against the current Maximum, so a zero range has to be replaced before
                // switching to Marquee.
                if (value == ProgressBarStyle.Marquee && Maximum == 0)
                {
                    throw new ArgumentException("Maximum must not be zero if ProgressBarStyle.Marquee is used.");
                }
                else
                {
                    var newValue = ConvertToWinFormsEnum(value);
                    if (m_ProgressBar.Style != newValue)
                    {
                        m_ProgressBar.Style = newValue;
                    }
                }
            }
        }

        private System.Windows.Forms.ProgressBarStyle ConvertToWinFormsEnum(ProgressBarStyle value)
        {
            // Unknown values map to Continuous.
            switch (value)
            {
                case ProgressBarStyle.Continuous:
                    return System.Windows.Forms.ProgressBarStyle.Continuous;
                case ProgressBarStyle.Marquee:
                    return System.Windows.Forms.ProgressBarStyle.Marquee;
                default:
                    return System.Windows.Forms.ProgressBarStyle.Continuous;
            }
        }

        private ProgressBarStyle ConvertToIxvivexEnum(System.Windows.Forms.ProgressBarStyle value)
        {
            // Any WinForms style other than Continuous and Marquee, such as Blocks, is reported as
            // Continuous.
            switch (value)
            {
                case System.Windows.Forms.ProgressBarStyle.Continuous:
                    return ProgressBarStyle.Continuous;
                case System.Windows.Forms.ProgressBarStyle.Marquee:
                    return ProgressBarStyle.Marquee;
                default:
                    return ProgressBarStyle.Continuous;
            }
        }
    }
}
