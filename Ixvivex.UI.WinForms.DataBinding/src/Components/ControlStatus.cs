/*
 * Immutable pairing of a control with a boolean status; RequiredDataEnforcer.ValidateControls
 * fills it with false for controls that fail the required-data check and true for all others.
 */
using System.Windows.Forms;

namespace Ixvivex.UI.WinForms.DataBinding.Components
{
    public struct ControlStatus
    {
        private readonly Control m_Control;
        private readonly bool m_Status;

        public ControlStatus(Control control, bool status)
        {
            m_Control = control;
            m_Status = status;
        }

        public Control Control
        {
            get
            {
                return m_Control;
            }
        }

        public bool Status
        {
            get
            {
                return m_Status;
            }
        }
    }
}
