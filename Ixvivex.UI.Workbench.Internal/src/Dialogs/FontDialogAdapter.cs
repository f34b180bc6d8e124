/*
 * Adapts a WinForms FontDialog to the framework's IFontDialog interface. The constructor creates
 * one inner dialog, and the font options, the Apply event and Reset are passed straight through to
 * it. The ShowModal overloads run that dialog modally and turn its result into a
 * DecisionRequestResult. Title, Context, StartPosition, Icon and the auto-close flag are kept in
 * the adapter's own fields. Id is a GUID that is fixed for the instance, and Dispose releases the
 * inner dialog.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

#endregion

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
    internal sealed class FontDialogAdapter : IFontDialog
    {
        /// <summary>
        /// m_FontDialog is only assigned here. The Debug.Assert checks in the forwarding members
        /// rely on this.
        /// </summary>
        public FontDialogAdapter()
        {
            m_FontDialog = new FontDialog();
        }
        
        #region IFontDialog Members

        /// <summary>
        /// This property is write-only. If it is never set, the stored flag stays at its initial
        /// value of true.
        /// </summary>
        public bool AutomaticCloseOnButtonClick
        {
            set { this.m_AutomaticCloseOnButtonClick = value; }
        }
	
        public DecisionRequestResult ShowModal()
        {
            // The WinForms result is mapped to the framework's decision result for every ShowModal
            // overload.
            return DialogResultConverter.ConvertToResult(this.m_FontDialog.ShowDialog());
        }

        public DecisionRequestResult ShowModal(object owner)
        {
            // owner must implement IWin32Window, otherwise the cast throws before the dialog
            // opens.
            return DialogResultConverter.ConvertToResult(this.m_FontDialog.ShowDialog((IWin32Window) owner));
        }

        public void Close()
        {
        }

        public string Title
        {
            get { return this.m_Title;  }
            set
            {
                this.m_Title = value;
                // Title is only stored and kept in Tag; the font dialog shows no custom caption
                // from it.
                this.m_FontDialog.Tag = value;
            }
        }

        /// <summary>
        /// Context exists only in the adapter and is never passed to the font dialog. The getter
        /// returns the last value set, or null if nothing has been set.
        /// </summary>
        public string Context
        {
            get { return this.m_Context;  }
            set { this.m_Context = value; }
        }

        public DialogStartPosition StartPosition
        {
            // StartPosition, Icon and AutomaticCloseOnButtonClick are only stored and have no
            // effect on the font dialog shown here.
            set { this.m_StartPosition = value;  }
        }

        public Icon Icon
        {
            set { this.m_Icon = value;  }
        }

        #endregion

        #region IIdentifiable Members

        string IIdentifiable<string>.Id
        {
            // The GUID is created once per instance, so every read of Id matches.
            get { return m_Id; }
        }

        #endregion

        /// <summary>
        /// The inner dialog that every font-related member reads and writes. Settings made through
        /// the adapter persist on it across repeated ShowModal calls.
        /// </summary>
        private FontDialog m_FontDialog;
        private string m_Title;
        private string m_Context;
        private DialogStartPosition m_StartPosition;
        private Icon m_Icon;
        private bool m_AutomaticCloseOnButtonClick = true;
        /// <summary>
        /// The GUID is created when the field is initialised, so each adapter gets its own Id.
        /// </summary>
        private readonly string m_Id = Guid.NewGuid().ToString();

        #region IFontDialog Members

        /// <summary>
        /// This passes the value straight to the inner dialog, with no debug assertion.
        /// </summary>
        public bool AllowScriptChange
        {
            get { return this.m_FontDialog.AllowScriptChange; }
            set { this.m_FontDialog.AllowScriptChange = value; }
        }

        /// <summary>
        /// Debug.Assert is evaluated only in debug builds. In a release build, a null inner dialog
        /// would show up as a NullReferenceException when the property is used.
        /// </summary>
        public bool AllowVectorFonts
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.AllowVectorFonts; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.AllowVectorFonts = value; }
        }

        public bool AllowVerticalFonts
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.AllowVerticalFonts; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.AllowVerticalFonts = value; }
        }

        /// <summary>
        /// The user can only change this colour in the dialog when ShowColor is true.
        /// </summary>
        public Color Color
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.Color; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.Color = value; }
        }

        public bool FixedPitchOnly
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.FixedPitchOnly; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.FixedPitchOnly = value; }
        }

        /// <summary>
        /// After ShowModal returns, this reads back the font the user picked.
        /// </summary>
        public Font Font
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.Font; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.Font = value; }
        }

        public bool FontMustExist
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.FontMustExist; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.FontMustExist = value; }
        }

        /// <summary>
        /// For the WinForms dialog, 0 means there is no upper size limit.
        /// </summary>
        public int MaxSize
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.MaxSize; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.MaxSize = value; }
        }

        public int MinSize
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.MinSize; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.MinSize = value; }
        }

        public bool ShowApply
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.ShowApply; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.ShowApply = value; }
        }

        public bool ShowColor
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.ShowColor; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.ShowColor = value; }
        }

        public bool ShowEffects
        {
            get { Debug.Assert(this.m_FontDialog != null); return this.m_FontDialog.ShowEffects; }
            set { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.ShowEffects = value; }
        }

        /// <summary>
        /// Handlers are attached directly to the inner dialog's Apply event, which fires when the
        /// Apply button is clicked. That button is only shown when ShowApply is true. Handlers stay
        /// attached across ShowModal calls until they are removed.
        /// </summary>
        public event EventHandler ApplyButtonExecute
        {
            add    { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.Apply += value;    }
            remove { Debug.Assert(this.m_FontDialog != null); this.m_FontDialog.Apply -= value; }
        }

        /// <summary>
        /// This restores the inner dialog's options, including Font and Color, to their WinForms
        /// defaults. Values kept in the adapter's own fields, such as Title and Context, are left
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            Debug.Assert(this.m_FontDialog != null);
            this.m_FontDialog.Reset();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Debug.Assert(this.m_FontDialog != null);
            // Disposing releases the wrapped font dialog, and the adapter must not be shown again
            // after that.
            this.m_FontDialog.Dispose();
        }

        #endregion

    }
}
