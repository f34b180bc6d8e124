/*
 * View that creates one StartPageView the first time its widget is asked for and returns that same
 * instance afterwards. Its owning view part can be set only once.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Workbench.Internal.Resources;
using System.Windows.Forms;

namespace Ixvivex.UI.Workbench.Internal.Views
{
    /// <summary>
    /// Represents the start page view.
    /// </summary>
    internal sealed class StartPage : IView
    {

        #region Fields
        private IViewPart m_OwningViewPart;
        private Control m_View;
        #endregion Fields

        #region IView Members

        IViewPart IView.OwningViewPart
        {
            get { return m_OwningViewPart; }
        }

        void IView.Configure(IViewPart owningPart)
        {
            // A second Configure call throws, even if it passes the same part again.
            if (m_OwningViewPart == null)
            {
                m_OwningViewPart = owningPart;
            }
            else
            {
                throw new PlatformConfigurationException(Messages.ConfigureIViewFailed);
            }
        }

        System.Windows.Forms.Control IView.Widget
        {
            get
            {
                // The widget is created on first access and then reused, so the view never builds
                // a second panel.
                if (m_View == null)
                {
                    m_View = new StartPageView();
                }
                return m_View;
            }
        }

        #endregion

    }
}
