using System;

namespace Ixvivex.UI.UA.Help
{
    ///<summary>
    /// Contains data for the <see cref="IHelpContextActivator.Activated"/> event.
    ///</summary>
    public class ActivateEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the context data.
        /// </summary>
        /// <value>The help context data.</value>
        public IHelpContextData HelpContextData { get; set; }

        ///<summary>
        /// Creates a new instance of <see cref="ActivateEventArgs"/>
        ///</summary>
        public ActivateEventArgs(IHelpContextData helpContextData)
        {
            // Stored as given. Null is not rejected, and handlers may replace the value through
            // the public setter.
            HelpContextData = helpContextData;
        }
    }
}
