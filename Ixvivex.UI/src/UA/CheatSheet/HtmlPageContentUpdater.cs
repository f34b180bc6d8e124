using System;
using System.Collections.Generic;

namespace Ixvivex.UI.UA.CheatSheet
{
   /// <summary>
   /// A ContentUpdater that updates the content of a configured list of content providers.
   /// </summary>
   public class HtmlPageContentUpdater : ICheatSheetContentUpdater
   {
      /// <summary>
      /// Eventhandler for content changed events.
      /// </summary>
      public event EventHandler<ContentChangedEventArgs> ContentChanged;

      private readonly ICollection<string> m_ContentProviderIds;
      private readonly IContentProviderManager m_ContentProviderManager;
      private readonly IDictionary<string, IHtmlContentProvider> m_HtmlContentProviders =
         new Dictionary<string, IHtmlContentProvider>();
      /// <summary>
      /// Initializes a new <see cref="HtmlPageContentUpdater"/> instance.
      /// </summary>
      /// <param name="contentProviderIds">A collection with content provider ids.</param>
      /// <param name="contentProviderManager">The content provider manager, that will be used to resolve the providers.</param>
      public HtmlPageContentUpdater(ICollection<string> contentProviderIds, IContentProviderManager contentProviderManager)
      {
         m_ContentProviderIds = contentProviderIds;
         m_ContentProviderManager = contentProviderManager;
         InitializeContentProviders();
      }

      private void InitializeContentProviders()
      {
         // Ids the manager cannot resolve are skipped silently; a duplicate id would make the
         // dictionary Add throw.
         foreach (string s in m_ContentProviderIds)
         {
            IHtmlContentProvider provider;
            if (m_ContentProviderManager.TryGetProvider(s, out provider))
            {
               m_HtmlContentProviders.Add(s, provider);
               // The updater subscribes to each provider and never unsubscribes, so providers hold
               // a reference to it for their lifetime.
               provider.ContentChanged += HtmlContentProviderContentChanged;
            }
         }
      }

      /// <summary>
      /// Gets the content of a specific content provider occurrence id.
      /// </summary>
      /// <param name="providerId">content provider occurrence id</param>
      public void UpdateContent(string providerId)
      {
         // An unknown or unresolved provider id is ignored without raising an event.
         if (m_HtmlContentProviders.ContainsKey(providerId))
         {
            OnContentChange(new ContentChangedEventArgs(providerId, m_HtmlContentProviders[providerId].GetContent()));
         }
      }

      /// <summary>
      /// Gets the content of all configured content providers.
      /// </summary>
      public void UpdateContent()
      {
         foreach (var providerInstance in m_HtmlContentProviders)
         {
            OnContentChange(new ContentChangedEventArgs(providerInstance.Key, providerInstance.Value.GetContent()));
         }
      }

      private void HtmlContentProviderContentChanged(object sender, ContentChangedEventArgs e)
      {
         // Provider events are forwarded with their original args, but the sender becomes this
         // updater.
         OnContentChange(e);
      }
      
      private void OnContentChange(ContentChangedEventArgs e)
      {
         // Copying the delegate first avoids a null call if the last handler unsubscribes between
         // the check and the call.
         var eh = ContentChanged;
         if (eh != null)
         {
            eh(this, e);
         }
      }
   }
}
