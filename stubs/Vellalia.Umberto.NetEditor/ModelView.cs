// Stands in for the net editor's view (a plug-in of the larger program that is not in the repo): a
// plain panel for one model, on which the phase frame command records its phase frame.
using System.Windows.Forms;
using Ixvivex.UI.Workbench;
using Vellalia.Umberto.MaterialFlowNetwork;

namespace Vellalia.Umberto.NetEditor.UI
{
    public sealed class ModelView : Panel, IView
    {
        public const string Id = "vellalia.umberto.neteditor.ui.views.model";

        public IModel Model { get; set; }

        public bool HasPhaseFrame { get; set; }

        public IViewPart OwningViewPart { get; private set; }

        public void Configure(IViewPart owningViewPart)
        {
            OwningViewPart = owningViewPart;
        }

        public Control Widget
        {
            get { return this; }
        }
    }
}
