using System.Windows.Forms;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// The visual content of a view part. OwningViewPart is available once Configure has been
    /// called.
    /// </summary>
    public interface IView
    {
        IViewPart OwningViewPart { get; }

        /// <summary>
        /// Configures the View with its part.
        /// </summary>
        /// <param name="owningViewPart">The ViewPart owning this View instance.</param>
        void Configure(IViewPart owningViewPart);

        /// <summary>
        /// The Windows Forms control that hosts this view's UI.
        /// </summary>
        Control Widget { get; }

    }
}
