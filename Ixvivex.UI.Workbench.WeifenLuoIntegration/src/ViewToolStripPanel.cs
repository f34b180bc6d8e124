using System;
using System.Windows.Forms;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration {
    /// <summary>
    /// Tool strip panel that ignores every drag event, so toolbars in a view cannot be dragged in
    /// or rearranged by drag and drop.
    /// </summary>
    internal class ViewToolStripPanel : ToolStripPanel {
        /// <summary>
        /// Suppresses drop handling.
        /// </summary>
        /// <param name="drgevent">The <see cref="T:System.Windows.Forms.DragEventArgs"></see> associated with the event.</param>
        protected override void OnDragDrop(DragEventArgs drgevent) {
            
        }

        /// <summary>
        /// Suppresses drag over handling.
        /// </summary>
        /// <param name="drgevent">The <see cref="T:System.Windows.Forms.DragEventArgs"></see> associated with the event.</param>
        protected override void OnDragOver(DragEventArgs drgevent) {
        }

        /// <summary>
        /// Suppresses drag enter handling.
        /// </summary>
        /// <param name="drgevent">The <see cref="T:System.Windows.Forms.DragEventArgs"></see> associated with the event.</param>
        protected override void OnDragEnter(DragEventArgs drgevent) {

        }

        /// <summary>
        /// Suppresses drag leave handling.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnDragLeave(EventArgs e) {

        }

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // ViewToolStripPanel
            // 
            this.ResumeLayout(false);
        }
    }
}
