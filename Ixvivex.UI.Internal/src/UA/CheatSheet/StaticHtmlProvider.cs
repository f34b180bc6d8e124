/*
 * Returns a fixed HTML string taken from its configuration. It starts empty, a null configured
 * Content keeps the current value, and ContentChanged is never raised.
 */
using System;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet
{
  internal class StaticHtmlProvider : IHtmlContentProvider
  {
    #region IContentProvider Members

    public event EventHandler<ContentChangedEventArgs> ContentChanged;

    #endregion

    #region IHtmlContentProvider Members

    public string GetContent()
    {
      return m_Content;
    }

    public void Configure(HtmlContentProviderConfiguration configuration)
    {
      if (configuration.Content != null)
      {
        m_Content = configuration.Content;
      }
    }

    #endregion

    private string m_Content = string.Empty;
  }
}
