using System;
using Ixvivex.UI.UA.CheatSheet;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Internal.UA.CheatSheet
{
  /// <summary>
  /// Provides the HTML content for Perspectives Shortcuts...
  /// </summary>
  public class PerspectivesProvider : IHtmlContentProvider
  {
    private const string CommandId = "ixvivex.ui.workbench.internal.commands.loadPerspectiveCommand";
    /// <summary>
    /// Links use the command scheme so the start page can run the perspective load command.
    /// </summary>
    private const string ShowPerspectiveCommand = "command://ixvivex.ui.workbench.internal.commands.loadPerspectiveCommand";

    public PerspectivesProvider(IPageService pageService)
    {
      m_PageService = pageService;
    }

    private string Id { get; set; }

    #region IHtmlContentProvider Members

    /// <summary>
    ///   ContentChanged event of the content provider. External code can signal to the content provider the
    ///   need to change the inner content.
    /// </summary>
    public event EventHandler<ContentChangedEventArgs> ContentChanged;

    /// <summary>
    ///   This method returns the HTML content to the caller.
    /// </summary>
    /// <returns> A string containing the HTML content to be displayed in the Cheat Sheet object control. </returns>
    public string GetContent()
    {
      return GetPerspectives();
    }

    /// <summary>
    ///   This method acts as the Init method for the component, and it is employed by the framework
    ///   to pass important resources and data to the content provider, such as configured arguments.
    /// </summary>
    /// <param name="configuration"> The configuration object of the HTML content provider. </param>
    public void Configure(HtmlContentProviderConfiguration configuration)
    {
      // This provider don't need any special configuration
      Id = configuration.Id;
    }

    #endregion

    private string GetPerspectives()
    {
      // Doing HTML
      string perspectives = "<ul>";
      foreach (PerspectiveConfiguration perspective in m_PageService.AvailablePerspectives)
      {
        perspectives += "<li>";
        // Each link passes the perspective id as a query argument; names and ids are not HTML
        // encoded.
        perspectives += "<a href=\"" + ShowPerspectiveCommand + "?perspectiveId=" + perspective.Id + "\">" + perspective.Name + "</a>";
        perspectives += "</li>";
      }
      perspectives += "</ul>";
      return perspectives;
    }

    private readonly IPageService m_PageService;
  }
}
