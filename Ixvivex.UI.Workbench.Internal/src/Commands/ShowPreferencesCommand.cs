/*
 * Shows the preference view in a modal OK/Cancel dialog. The view is built by the object builder,
 * and its view part is fetched from the part registry for that control. The view is configured
 * with that part before it becomes the dialog's content. After the dialog closes, the dialog and
 * then the part are disposed, and success is returned whichever button was pressed.
 */
using System;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Workbench.Internal.Resources;
using Ixvivex.UI.Workbench.Internal.Views;
using WinFormsDialog = Ixvivex.UI.WinForms.Dialogs.Dialog;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command for showing the preference view.
   /// </summary>
   [ExecutableDescription(typeof(Messages), "ShowPreferencesCommandDescription")]
   internal sealed class ShowPreferencesCommand : IExecutable
   {
      private readonly IObjectBuilderService m_ObjectBuilderService;
      private readonly IDialogFactory        m_DialogFactory;
      private readonly IGlobalizationService m_GlobalizationService;
      private readonly IPartRegistry         m_PartRegistry;

      /// <summary>
      /// Translation key for the dialog title, resolved through I18N with the globalization
      /// service.
      /// </summary>
      private const String PreferencesDialogTitleId = "preferencesDialog.title";

      #region C'tor

      public ShowPreferencesCommand (IObjectBuilderService objectBuilderService,
                                     IDialogFactory dialogFactory, IGlobalizationService globalizationService,
                                     IPartRegistry partRegistry)
      {
         m_ObjectBuilderService   = objectBuilderService;
         m_DialogFactory          = dialogFactory;
         m_GlobalizationService   = globalizationService;
         m_PartRegistry           = partRegistry;
      }

      #endregion

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         // Create modal dialog
         ICustomizableDialog dialog = m_DialogFactory.CreateDialog<ICustomizableDialog>("ixvivex.ui.workbench.internal.dialogs.dialog", "preferencesDialog");
         dialog.Title  = I18N.GetTranslatedString(PreferencesDialogTitleId, m_GlobalizationService);
         dialog.Buttons = new[] { ButtonType.OK, ButtonType.Cancel };

         PreferenceView preferenceView = m_ObjectBuilderService.BuildTransient<PreferenceView>(typeof(PreferenceView));
         // The view's part (the registry's adapter part for the control) names the property
         // editor's context when a page is clicked.
         IViewPart part = m_PartRegistry.Get<IViewPart>(preferenceView);
         // Configure runs before the view is set as content and shown, so the part is in place
         // before any page can be clicked.
         preferenceView.Configure(part);
         dialog.Content = preferenceView;

         // ShowModal's result is ignored, so Cancel does not change the command's outcome.
         dialog.ShowModal();
         ((IDisposable)dialog).Dispose();
         // The part is no longer registered once the dialog has closed.
         part.Dispose();
         return ExecutionResult.CreateSuccess();
      }

      #endregion
   }
}
