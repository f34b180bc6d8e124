/*
 * Hosts a table editor as a workbench view. The panel itself is the view's widget. Configure
 * records the owning view part once, creates the editor through the factory, docks it to fill the
 * panel and passes the owning part on to the editor.
 */
namespace Ixvivex.UI.TableEditor.Internal
{
    using System;
    using System.Windows.Forms;
    using Core.Runtime;
    using UI;
    using UI.Workbench;

    internal class TableEditorViewAdapter : Panel, IView, ITableEditorAware
    {
        private readonly ITableEditorFactory m_TableEditorFactory;

        public ITableEditor TableEditor { get; private set; }

        public TableEditorViewAdapter(ITableEditorFactory tableEditorFactory)
        {
            m_TableEditorFactory = tableEditorFactory;
        }

        #region IView Members
        public IViewPart OwningViewPart { get; private set; }
        public Control Widget
        {
            get { return this; }
        }

        public void Configure(IViewPart owningPart)
        {
            if (owningPart == null)
            {
                throw new ArgumentNullException("owningPart");
            }

            // Configure may run only once; a second call throws before the editor is touched.
            // OwningViewPart is set before the editor is built, so if building fails it stays set.
            if (OwningViewPart != null)
            {
                throw new WriteOnceViolatedException("OwningViewPart");
            }

            OwningViewPart = owningPart;

            if (TableEditor == null)
            {
                TableEditor = m_TableEditorFactory.CreateTableEditor<ITableEditor>();
                // The factory's editor must also be a Control. Otherwise this cast throws
                // InvalidCastException.
                InitializeTableViewControl((Control)TableEditor);
                TableEditor.Configure(owningPart);
            }
        }

        private void InitializeTableViewControl(Control control)
        {
            Controls.Clear();
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }
        #endregion
    }
}
