using System;
using System.IO;
using System.Net;
using System.Xml;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet
{
  /// <summary>
  /// Provides the HTML content for RSS feeds...
  /// </summary>
  public class RssContentProvider : IHtmlContentProvider
  {
    private readonly IProduct m_Product;
    private readonly ILogProvider m_LogProvider;

    public RssContentProvider(IProduct product, ILogProvider logProvider)
    {
      m_Product = product;
      m_LogProvider = logProvider;
      m_ResultHtml = string.Empty;
    }

    #region Private Class Members

    /// <summary>
    /// Appended to the product home address when no feed is configured.
    /// </summary>
    private const string NewsRssFolder = @"/news/rss";
    private const int MaxFeedItems = 5;

    private string Id { get; set; }

    private string m_Rssfeed;
    private string m_ResultHtml;
    private int m_MaxRssFeedItems;
    private ILog m_Log;

    #endregion

    private ILog Log
    {
      get
      {
        if (m_Log == null)
        {
          m_Log = m_LogProvider.GetLogger(GetType());
        }
        return m_Log;
      }
    }

    #region IHtmlContentProvider Members

    /// <summary>
    /// ContentChanged event of the content provider. External code can signal to the content provider the
    /// need to change the inner content.
    /// </summary>
    public event EventHandler<ContentChangedEventArgs> ContentChanged;

    /// <summary>
    /// This method returns the HTML content to the caller.
    /// </summary>
    /// <returns>A string containing the HTML content to be displayed in the Cheat Sheet object control.</returns>
    public string GetContent()
    {
      // The feed is fetched on every request; on failure the previous HTML is returned.
      string previousHtml = m_ResultHtml;
      try
      {
        ReadRssFeedIntoList();
      }
      catch (Exception exception)
      {
        Log.Error(string.Format("WARNING: Feed {0} could not be read: {1}", m_Rssfeed, exception.Message));
        m_ResultHtml = previousHtml;
      }
      return m_ResultHtml;
    }

    /// <summary>
    /// This method acts as the Init method for the component, and it is employed by the framework
    /// to pass important resources and data to the content provider, such as configured arguments.
    /// </summary>
    /// <param name="configuration">The configuration object of the HTML content provider.</param>
    public void Configure(HtmlContentProviderConfiguration configuration)
    {
      Id = configuration.Id;
      InitializeArguments(configuration);
    }

    #endregion

    private void InitializeArguments(HtmlContentProviderConfiguration configuration)
    {
      if (configuration == null || configuration.Arguments == null)
      {
        m_Rssfeed = m_Product.HomeUrl + NewsRssFolder;
        m_MaxRssFeedItems = MaxFeedItems;
        return;
      }

      m_MaxRssFeedItems = MaxFeedItems;
      bool maxFound = false;
      bool feedFound = false;
      foreach (object argument in configuration.Arguments)
      {
        // The first argument that converts to a number becomes the item limit; the first later
        // argument that is not the limit becomes the feed address.
        if (!maxFound)
        {
          try
          {
            // First we check for a maximun value on the attributes
            m_MaxRssFeedItems = Convert.ToInt32(argument);
            maxFound = true;
            continue;
          }
          catch (Exception)
          {
            // A non-numeric argument resets the limit and is then taken as the feed address.
            m_MaxRssFeedItems = MaxFeedItems;
          }
        }

        if (!feedFound)
        {
          // Then we look for the Rss feed url to be loaded.
          m_Rssfeed = (string)argument;
          feedFound = true;
        }
      }

      if (!string.IsNullOrEmpty(m_Rssfeed))
        return;

      m_Rssfeed = m_Product.HomeUrl + NewsRssFolder;

    }

    /// <summary>
    /// This method is used to notify the base IHtmlContentProvider that the Html Content is ready to be send
    /// and shown in the CheatSheet Control UI component.
    /// </summary>
    private void OnContentChanged()
    {
      var handler = ContentChanged;
      if (handler != null)
        handler(this, new ContentChangedEventArgs(Id, m_ResultHtml));
    }

    private bool IsRssFeedOk(string url)
    {
      // The feed is requested once to check it exists and read again afterwards.
      WebRequest webRequest = WebRequest.Create(new Uri(url));
      try
      {
        using (webRequest.GetResponse())
        {
        }
      }
#pragma warning disable 0168
      catch (WebException exception)
#pragma warning restore 0168
      {
        Log.Error(string.Format("WARNING: Url {0} does not exist!", url));
        return false;
      }
      return true;
    }

    private void ReadRssFeedIntoList()
    {
      if (m_Rssfeed == null || string.IsNullOrEmpty(m_Rssfeed)) return;

      var uri = new Uri(m_Rssfeed, UriKind.RelativeOrAbsolute);
      // A relative address must name an existing local file; an absolute one must answer.
      if ((!uri.IsAbsoluteUri && !File.Exists(m_Rssfeed)) ||
          (uri.IsAbsoluteUri && !IsRssFeedOk(m_Rssfeed)))
        return;

      // External entities are not resolved.
      using (XmlReader reader = new XmlTextReader(m_Rssfeed) { XmlResolver = null })
      {
        reader.MoveToElement();
        reader.ReadToDescendant("item");
        reader.ReadToDescendant("title");
        int count = 0;
        m_ResultHtml = "<ul>";
        // Stops after the limit; a limit of zero or less gives an empty list.
        while (reader.IsStartElement("title") && count < m_MaxRssFeedItems)
        {
          string title = reader.ReadElementContentAsString().Trim();
          // Assumes link and description follow title in each item.
          reader.ReadToNextSibling("link");
          string link = reader.ReadElementContentAsString().Trim();
          Uri linkUri;
          if (Uri.TryCreate(link, UriKind.Absolute, out linkUri) &&
              (linkUri.Scheme == "javascript" || linkUri.Scheme == "vbscript"))
            link = string.Empty;
          reader.ReadToNextSibling("description");
          string description = reader.ReadElementContentAsString().Trim();

          m_ResultHtml += "<li>";
          m_ResultHtml += "<a href=\"" + WebUtility.HtmlEncode(link) + "\" target=\"_new\">";
          m_ResultHtml += "<b>" + WebUtility.HtmlEncode(title) + "</b></a>";
          m_ResultHtml += "<p>" + WebUtility.HtmlEncode(description) + "</p>";
          m_ResultHtml += "</li>";
          m_ResultHtml += "<hr>";
          reader.ReadToFollowing("title");
          count++;
        }
        m_ResultHtml += "</ul>";
      }
    }
  }
}
