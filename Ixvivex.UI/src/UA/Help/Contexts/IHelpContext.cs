using System.Collections.Generic;

namespace Ixvivex.UI.UA.Help.Contexts
{
    /// <summary>
    /// Help context interface used for information retrieval for HelpManager.
    /// </summary>
    public interface IHelpContext
    {
        /// <summary>
        /// The context id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Context type that is used to determine help content provider.
        /// </summary>
        string ContextType { get; }
        
        /// <summary>
        /// Enable/disable help context.
        /// </summary>
        bool Enable { get; set; }
        
        /// <summary>
        /// Contains string IDs of help presenters that this contexts allows for automatic display of pop-up help window.
        /// </summary>
        IList<string> AllowAutomaticHelpDisplayPopUp { get; set; }

        /// <summary>
        /// A collection of objects that describe information of this context.
        /// </summary>
        IHelpContextData HelpContextData { get; set; }
    }
}
