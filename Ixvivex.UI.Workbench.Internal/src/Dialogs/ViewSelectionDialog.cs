using System.Drawing;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
    /// <summary>
    /// Lists the views the workbench knows (adapter views left out) for the user to choose the one
    /// to show.
    /// </summary>
    internal class ViewSelectionDialog : ListSelectionDialog
    {
        private readonly PartRegistry m_PartRegistry;

        public ViewSelectionDialog(IPartRegistry partRegistry,
                                   ILabelDecoratorService labelDecoratorService,
                                   IGlobalizationService globalizationService,
                                   IStatusService statusService,
                                   ILogProvider logProvider,
                                   IIconResourceService iconResourceService)
            : base(labelDecoratorService, globalizationService, statusService, logProvider, iconResourceService)
        {
            m_PartRegistry = (PartRegistry)partRegistry;
            // The list would keep the list box's default size, too small to read the view names.
            ContentSize = new Size(320, 280);
        }

        /// <summary>
        /// Shows the dialog and returns the part of the chosen view, or null when none was chosen.
        /// </summary>
        public IViewPart GetView()
        {
            foreach (ViewConfiguration viewConfiguration in m_PartRegistry.ViewConfigurations)
            {
                if (!viewConfiguration.Adapter)
                {
                    Elements.Add(viewConfiguration);
                }
            }

            if (ShowModal() != DecisionRequestResult.OK || SelectedItems.Count == 0)
            {
                return null;
            }
            return m_PartRegistry.Get<IViewPart>(((ViewConfiguration)SelectedItems[0]).Id);
        }
    }
}
