/*
 * Wraps a Windows Forms ColorDialog behind the IColorDialog and IDialogInitialize interfaces. The
 * color options, Reset and Dispose pass straight through to the wrapped dialog. ShowModal converts
 * its DialogResult to a DecisionRequestResult through DialogResultConverter. Title, Context,
 * StartPosition, Icon and AutomaticCloseOnButtonClick are kept in fields of the adapter itself.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Utilities;
using swf = System.Windows.Forms;
using sd = System.Drawing;

namespace Ixvivex.UI.Workbench.Internal.Dialogs {
    sealed class ColorDialogAdapter : IColorDialog, IDialogInitialize {
        private swf.ColorDialog m_ColorDialog;
        private string m_Title;
        private string m_Context;
        private DialogStartPosition m_StartPosition;
        private sd.Icon m_Icon;
        private bool m_AutomaticCloseOnButtonClick = true;
        private readonly string m_Id = System.Guid.NewGuid().ToString();

        /// <summary>
        /// The adapter creates the wrapped dialog here and owns it; Dispose releases it.
        /// </summary>
        public ColorDialogAdapter() {
            m_ColorDialog = new swf.ColorDialog();
        }
        
        public bool AutomaticCloseOnButtonClick {
            set { m_AutomaticCloseOnButtonClick = value; }
        }
  
        public DecisionRequestResult ShowModal() {
            return DialogResultConverter.ConvertToResult(m_ColorDialog.ShowDialog());
        }

        public DecisionRequestResult ShowModal(object owner) {
            // The owner is cast to IWin32Window, so any other non-null type throws
            // InvalidCastException here, while null passes through the cast unchanged.
            return DialogResultConverter.ConvertToResult(m_ColorDialog.ShowDialog((swf.IWin32Window)owner));
        }

        public void Close() {
        }

        public string Title {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public string Context {
            get { return m_Context; }
            set { m_Context = value; }
        }

        public DialogStartPosition StartPosition {
            set { m_StartPosition = value; }
        }

        public sd.Icon Icon {
            set { m_Icon = value; }
        }

        string IIdentifiable<string>.Id
        {
            // The GUID is created once per instance, so every read of Id matches.
            get { return m_Id; }
        }

        #region IColorDialog Members

        public sd.Color Color {
            get {
                return m_ColorDialog.Color;
            }
            set {
                m_ColorDialog.Color = value;
            }
        }

        public bool AllowFullOpen {
            get {
                return m_ColorDialog.AllowFullOpen;
            }
            set {
                m_ColorDialog.AllowFullOpen = value;
            }
        }

        public bool AnyColor {
            get {
                return m_ColorDialog.AnyColor;
            }
            set {
                m_ColorDialog.AnyColor = value;
            }
        }

        public int[] CustomColors {
            get {
                return m_ColorDialog.CustomColors;
            }
            set {
                m_ColorDialog.CustomColors = value;
            }
        }

        public bool FullOpen {
            get {
                return m_ColorDialog.FullOpen;
            }
            set {
                m_ColorDialog.FullOpen = value;
            }
        }

        public bool SolidColorOnly {
            get {
                return m_ColorDialog.SolidColorOnly;
            }
            set {
                m_ColorDialog.SolidColorOnly = value;
            }
        }

        /// <summary>
        /// Only the wrapped dialog's color options are reset; the title, context, start position
        /// and icon held by the adapter stay as they were.
        /// </summary>
        public void Reset() {
            m_ColorDialog.Reset();
        }

        /// <summary>
        /// Only the wrapped ColorDialog is disposed; the Icon kept in m_Icon is not disposed here.
        /// </summary>
        public void Dispose() {
            m_ColorDialog.Dispose();
        }
        #endregion
    }
}
