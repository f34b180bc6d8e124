using System;

namespace Ixvivex.UI.UA.CheatSheet
{
   /// <summary>
   /// EventArgs for content updater content changes.
   /// </summary>
   public class ContentChangedEventArgs : EventArgs
   {
      /// <summary>
      /// Both values are fixed at construction, so handlers can share the instance without seeing
      /// it change.
      /// </summary>
      private readonly string m_ContentValue;
      private readonly string m_ContentProviderId;

      /// <summary>
      /// Initializes a new Instance.
      /// </summary>
      /// <param name="contentProviderId">content provider id</param>
      /// <param name="contentValue">content value</param>
      public ContentChangedEventArgs(string contentProviderId, string contentValue)
      {
         // Neither value is checked, so ContentValue may be null if a provider returns no content.
         m_ContentProviderId = contentProviderId;
         m_ContentValue = contentValue;
      }

      /// <summary>
      /// Gets the Content value
      /// </summary>
      public string ContentValue
      {
         get { return m_ContentValue; }
      }

      /// <summary>
      /// Gets the content provider id
      /// </summary>
      public string ContentProviderId
      {
         get { return m_ContentProviderId; }
      }
   }
}
