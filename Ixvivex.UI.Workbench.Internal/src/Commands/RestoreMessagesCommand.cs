using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Workbench.Internal.Properties;
using Ixvivex.UI.Workbench.Internal.Resources;
using WinFormsSettings = Ixvivex.UI.WinForms.Properties.Settings;

namespace Ixvivex.UI.Workbench.Internal.Commands
{

   /// <summary>
   /// A command that displays again all messages the user chose not to show again.
   /// </summary>
   [ExecutableDescription(typeof(Messages), "RestoreMessagesCommandDescription")]
   internal class RestoreMessagesCommand : IExecutable
   {
      #region IExecutable Members

      /// <summary>
      /// Shows again every message the user chose not to see again, by emptying the "do not show
      /// again" list.
      /// </summary>
      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         if (WinFormsSettings.Default.DoNotDisplayAgain == null)
         {
            WinFormsSettings.Default.DoNotDisplayAgain = new DoNotShowAgainSettings();
         }
         else
         {
            WinFormsSettings.Default.DoNotDisplayAgain.Settings.Clear();
         }
         // Saves this assembly's Settings and the WinForms settings changed above.
         Settings.Default.Save();
         WinFormsSettings.Default.Save();
         return ExecutionResult.CreateSuccess();
      }

      #endregion
   }
}
