using System.Collections.Generic;

namespace Ixvivex.UI.UA.Help.Contexts
{
   #region HelpContext
   /// <summary>
   /// Default help context implementation.
   /// </summary>
   [HelpContextAttribute("ixvivex.ui.workbench.f1HelpContext.default", "ixvivex.ui",
      typeof (HelpContext), "ixvivex.ui.workbench.f1HelpContextType")]
   [HelpContextAttribute("ixvivex.ui.workbench.toolTipHelpContext.default", "ixvivex.ui",
      typeof (HelpContext), "ixvivex.ui.workbench.toolTipHelpContextType")]
   [HelpContextAttribute("ixvivex.ui.workbench.dynamicHelpContext.default", "ixvivex.ui",
      typeof(HelpContext), "ixvivex.ui.workbench.dynamicHelpContextType")]
   public sealed class HelpContext : IHelpContext
   {
      private IList<string> m_AllowAutomaticHelpDisplayPopUp;

      #region Constructor
      /// <summary>
      /// Initializes a new Instance.
      /// </summary>
      public HelpContext()
      {
         // Contexts start enabled; a context declared only through the attributes above stays
         // enabled unless configuration turns it off.
         Enable = true;
      }
      #endregion
      /// <summary>
      /// Gets or sets the id of the context.
      /// </summary>
      public string Id { get; set; }

      /// <summary>
      /// Gets or sets the type of the context, which defines the scope of the help context.
      /// </summary>
      public string ContextType { get; set; }

      /// <summary>
      /// Enables or the disables the help context.
      /// </summary>
      public bool Enable { get; set; }

      /// <summary>
      /// Gets or sets a list of help providerIds for the help request. If ProviderIds is null or empty, the looked up help provider
      /// is displayed. If the list contains ProviderIds, it displays the help provider content. This list allows customizing the current help pop up behaviour
      /// by showing customizable content.
      /// </summary>
      public IList<string> AllowAutomaticHelpDisplayPopUp
      {
         // The getter never returns null: a list is created on first read and kept, so callers can
         // add to it directly.
         get { return m_AllowAutomaticHelpDisplayPopUp ?? (m_AllowAutomaticHelpDisplayPopUp = new List<string>()); }
         set { ;
            // A null assignment is ignored and keeps the current list, which preserves the
            // never-null rule of the getter.
            if (value != null)
            {
               m_AllowAutomaticHelpDisplayPopUp = value;
            }
         }
      }
      /// <summary>
      /// The data the contains the Key/Value pair for help display presenter/popup display settings
      /// </summary>
      public IHelpContextData HelpContextData { get; set; }
   }
   #endregion
}
