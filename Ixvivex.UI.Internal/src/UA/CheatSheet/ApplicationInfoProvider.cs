using System;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet
{
  /// <summary>
  /// Provides the HTML content for Product information...
  /// </summary>
  public class ApplicationInfoProvider : IHtmlContentProvider
  {
    public ApplicationInfoProvider(IProduct product)
    {
      m_Product = product;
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
      return Generate();
    }

    /// <summary>
    /// This method acts as the Init method for the component, and it is employed by the framework
    /// to pass important resources and data to the content provider, such as configured arguments.
    /// </summary>
    /// <param name="configuration">The configuration object of the HTML content provider.</param>
    public void Configure(HtmlContentProviderConfiguration configuration)
    { 
      // In this case no parameters are required.
    }

    #endregion

    /// <summary>
    /// This is the method responsible of all the HTML genetrarion logic
    /// of the Application Info Provider
    /// </summary>
    /// <returns></returns>
    private string Generate()
    {
      // The HTML is rebuilt on every call, so product changes show on the next request.
      m_ResultHtml = "<ul>";
      // Product values are inserted without HTML encoding.
      m_ResultHtml += "<li><h3>Product</h3><p>" + m_Product.Name + "</p></li>";
      m_ResultHtml += "<li><h3>Product Version</h3><p>" + m_Product.Version +"</p></li>";
      // The home address is used both as link target and as link text.
      m_ResultHtml += "<li><h3>Product Homepage</h3><a href=\"" + m_Product.HomeUrl + "\"><p>" + m_Product.HomeUrl + "</p></a></li>";
      m_ResultHtml += "</ul>";
      return m_ResultHtml;
    }

    private readonly IProduct m_Product;

    private string m_ResultHtml;
  }
}
