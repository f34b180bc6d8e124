namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Decorator
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using Ixvivex.Core.Runtime;
  using WeifenLuo.WinFormsUI.Docking;

  /// <summary>
  /// Hierarchy decorator that lists the contents of a page whose visible state is Hidden.
  /// </summary>
  internal class HiddenContents2DockPanelPage : IHierarchyDecorator
  {
    /// <summary>
    /// Gets the decorated type.
    /// </summary>
    /// <value>The decorated type.</value>
    public Type DecoratedType
    {
      get
      {
        return typeof(DockPanelPage);
      }
    }

    /// <summary>
    /// Determines whether this instance can decorate the specified element.
    /// </summary>
    /// <param name="decorated">The element.</param>
    /// <returns>
    /// 	<c>true</c> if this instance can decorate the specified element; otherwise, <c>false</c>.
    /// </returns>
    public bool CanDecorate(object decorated)
    {
      return decorated is DockPanelPage;
    }

    /// <summary>
    /// Gets the children.
    /// </summary>
    /// <param name="decorated">The decorated.</param>
    /// <returns></returns>
    public IEnumerable GetChildren(object decorated)
    {
      DockPanelPage page = decorated as DockPanelPage;
      // A new list is built on each call, so the result does not follow later state changes.
      ICollection<IDockContent> dockContents = new List<IDockContent>();
      foreach (IDockContent content in page.DockSpace.Contents)
      {
        // VisibleState is checked rather than DockState, so only contents actually hidden on
        // screen are listed.
        if (content.DockHandler.VisibleState == DockState.Hidden)
        {
          dockContents.Add(content);
        }
      }

      // List<T> implements ICollection, so this cast never gives null.
      return dockContents as ICollection;
    }

    /// <summary>
    /// Determines whether the specified decorated has children.
    /// </summary>
    /// <param name="decorated">The decorated.</param>
    /// <returns>
    /// 	<c>true</c> if the specified decorated has children; otherwise, <c>false</c>.
    /// </returns>
    public bool HasChildren(object decorated)
    {
      // Stops at the first hidden content instead of building the full list the way GetChildren
      // does.
      foreach (IDockContent content in (decorated as DockPanelPage).DockSpace.Contents)
      {
        if (content.DockHandler.VisibleState == DockState.Hidden)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    /// <value>The id.</value>
    public string Id
    {
      get
      {
        return WeifenLuoIntegration.Constants.Decorators.Hierarchy.HiddenContents2DockPanelPage;
      }
    }
  }
}
