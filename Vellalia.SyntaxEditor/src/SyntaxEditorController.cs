/*
 * Adapts a SyntaxEditorControl to the workbench IView contract. Configure binds the owning view
 * part only once. Widget builds the editor control on its first read and returns that same
 * instance afterwards. Widget does not depend on Configure having run.
 */
namespace Vellalia.SyntaxEditor
{
    using System;
    using System.Windows.Forms;

    using Ixvivex.UI.Workbench;
    using Ixvivex.Core.Runtime;
    using Vellalia.SyntaxEditor;

    internal sealed class SyntaxEditorController : IView
    {
        #region Fields

        private IViewPart m_OwningViewPart;
        private SyntaxEditorControl m_SyntaxEditor;

        #endregion Fields
        #region IView Members

        public IViewPart OwningViewPart
        {
            get { return m_OwningViewPart; }
            private set { m_OwningViewPart = value; }
        }

        public void Configure(IViewPart owningViewPart)
        {
            if (owningViewPart == null)
            {
                throw new ArgumentNullException("owningViewPart");
            }

            // The null argument is rejected before this check, so a null is refused even on the
            // first call. A second call with a non-null part throws WriteOnceViolatedException.
            if (OwningViewPart == null)
            {
                OwningViewPart = owningViewPart;
            }
            else
            {
                throw new WriteOnceViolatedException("OwningViewPart");
            }
        }

        public Control Widget
        {
            get
            {
                // The control is created on the first read only. Later reads return the cached
                // instance, so docking and language are set just once.
                if (m_SyntaxEditor == null)
                {
                    m_SyntaxEditor = new SyntaxEditorControl();
                    m_SyntaxEditor.Dock = DockStyle.Fill;
                    m_SyntaxEditor.SyntaxLanguage = "Cs";
                }

                return m_SyntaxEditor;
            }
        }

        #endregion IView Members
    }
}
