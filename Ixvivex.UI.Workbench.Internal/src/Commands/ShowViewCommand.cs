/*
 * Shows the view named by the showView parameter through the page service. When a nextTo parameter
 * is present, the view is placed beside that view using a PartLayout. The layout is built from the
 * optional alignment and proportion parameters, which default to Right and 0.5.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.Workbench.Internal.Resources;

using WinFormsDialog = Ixvivex.UI.WinForms.Dialogs.Dialog;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command that shows a view, optionally placed in relation to another view.
   /// </summary>
   [ExecutableDescription(typeof(Messages), "ShowViewCommandDescription")]
   [VisibilityTransactionContext (false)]
   internal sealed class ShowViewCommand : IExecutable
   {
      private readonly IPageService m_PageService;

      #region C'tor

      public ShowViewCommand (IPageService pageService)
      {
         m_PageService = pageService;
      }

      #endregion

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         IParameter nextTo;
         // Show without nextTo
         if (!arguments.TryGetParameter("nextTo", out nextTo))
         {
            // Without nextTo, any alignment or proportion parameters are ignored.
            m_PageService.Show(arguments.GetParameter("showView").AsNonEmptyString());
            return ExecutionResult.CreateSuccess();
         }
         // Show in relation to another parameter
         IParameter alignmentParameter;
         Alignment  alignment;
         if (arguments.TryGetParameter("alignment", out alignmentParameter))
         {
            EnumConverter converter = new EnumConverter(typeof (Alignment));
            // The string form of the parameter value is converted by enum member name, such as
            // Left. A name that is not an Alignment member makes the converter throw.
            alignment = (Alignment) converter.ConvertFromString(alignmentParameter.Value.ToString());
         }
         else
         {
            alignment = Alignment.Right;
         }

         IParameter proportionParameter;
         Double     proportion;
         // Parsing uses the invariant culture, so 0.3 reads as 0.3 under every UI culture. A
         // missing value, or text such as 0,3, falls back to 0.5.
         if (!arguments.TryGetParameter("proportion", out proportionParameter) || !Double.TryParse(proportionParameter.Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out proportion))
         {
            proportion = 0.5;
         }

         PartLayout layout = new PartLayout();
         layout.Alignment  = alignment;
         layout.Proportion = proportion;
         m_PageService.Show(arguments.GetParameter("showView").AsNonEmptyString(), arguments.GetParameter("nextTo").AsNonEmptyString(), layout);
         return ExecutionResult.CreateSuccess();
      }

      #endregion
   }
}
