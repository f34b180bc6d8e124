namespace Ixvivex.UI.UA.Help
{
   /// <summary>
   /// Request class for registering a new <see cref="IHelpDisplay"/>
   /// </summary>
   public class RegisterHelpDisplayRequest
   {
      /// <summary>
      /// HelpContext.Id to register display. 
      /// </summary>
      public string HelpContextId { get; set; }
      /// <summary>
      /// HelpPresenterExtensionId to register display.
      /// </summary>
      public string HelpPresenterExtensionId { get; set; }
      /// <summary>
      /// The HelpDisplay Id.
      /// </summary>
      public string HelpDisplayId { get; set; }
      /// <summary>
      /// The <see cref="IHelpDisplay"/>.
      /// </summary>
      public IHelpDisplay HelpDisplay { get; set; }
      /// <summary>
      /// Initiales a new Instance
      /// </summary>
      public RegisterHelpDisplayRequest(string helpContextId, string helpPresenterExtensionId, string helpDisplayId, IHelpDisplay helpDisplay)
      {
         // All four values are stored as given; nothing here checks them for null or empty.
         HelpContextId = helpContextId;
         HelpPresenterExtensionId = helpPresenterExtensionId;
         HelpDisplayId = helpDisplayId;
         HelpDisplay = helpDisplay;
      }
   }
}
