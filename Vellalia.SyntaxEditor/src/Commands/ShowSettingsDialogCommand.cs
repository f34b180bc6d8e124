/*
 * Shows a modal settings dialog over a new ControlSettings, then makes the editor reload its
 * settings.
 */
using System.Windows.Forms;
using Ixvivex.Core.Runtime.UndoRedo;
using Vellalia.SyntaxEditor.Dialogs;
using Vellalia.SyntaxEditor.Settings;

namespace Vellalia.SyntaxEditor.Commands
{
    public class ShowSettingsDialogCommand : SyntaxEditorCommandBase
    {
        #region Public Constructors

        public ShowSettingsDialogCommand(ISyntaxEditor syntaxEditor)
            : base(syntaxEditor)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool DoExecute()
        {
            var dialog = new SettingsDialog(new ControlSettings());
            DialogResult dialogResult = dialog.ShowDialog();
            // Runs after OK and after cancel alike, so the editor settings are reread whatever the
            // dialog returned; only OK gives true.
            Editor.EditorSettings.Initialize();

            return dialogResult == DialogResult.OK;
        }

        #endregion Protected Methods

        #region Public Properties

        public override bool Enabled
        {
            get { return true; }
        }

        #endregion Public Properties
    }
}
