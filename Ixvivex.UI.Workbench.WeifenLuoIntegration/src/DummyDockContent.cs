/*
 * A ViewDockContent with no behavior of its own beyond setting its Name to "Dummy".
 */
namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    /// <summary/>
    internal sealed partial class DummyDockContent : ViewDockContent
    {
        /// <summary/>
        public DummyDockContent()
        {
            this.Name = "Dummy";
        }
    }
}
