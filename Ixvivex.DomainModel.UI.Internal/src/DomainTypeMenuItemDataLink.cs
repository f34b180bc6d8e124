/*
 * Binds an action to a menu item whose drop-down lists domain types. When a menu item is linked,
 * the data provider is queried and one child item is added for each returned domain type
 * configuration. Each child carries its configuration in Tag and shows an icon from that type's
 * label decorator. Clicking a child runs the action with that configuration as the selected
 * object. The drop-down is rebuilt when another data link for the same action reports a changed
 * data provider, and a disposed menu item unlinks itself.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Workbench;
using ActionDataLink = Ixvivex.UI.Actions.ActionDataLink;

namespace Ixvivex.DomainModel.UI.Internal
{
  [DataLink("domainTypeMenuItemDataLink", "ixvivex.domainModel.ui.internal", typeof(DomainTypeMenuItemDataLink))]
  internal class DomainTypeMenuItemDataLink : ActionToToolStripDataLink
  {
    private readonly IIconResourceService m_IconResourceService;
    private readonly ILabelDecoratorService m_LabelDecoratorService;
    /// <summary>
    /// Resolved once in the constructor and invoked for each domain type in GetLabeler.
    /// </summary>
    private readonly MethodInfo m_RetrieveLabelDecoratorMethod;

    public DomainTypeMenuItemDataLink(IActionService actionService, ISelectionService selectionService, IDataBindingService dataBindingService, IIconResourceService iconResourceService, IStatusService statusService, IContextService contextService, ILabelDecoratorService labelDecoratorService, ILogProvider logProvider)
      : base(actionService, selectionService, dataBindingService, contextService, statusService, logProvider)
    {
      m_IconResourceService = iconResourceService;
      m_LabelDecoratorService = labelDecoratorService;

      var type = m_LabelDecoratorService.GetType();
      // Looks for a non-public instance method RetrieveLabelDecorator(string) on the service's
      // runtime type. A service implementation without it makes construction fail.
      m_RetrieveLabelDecoratorMethod = type.GetMethod("RetrieveLabelDecorator", BindingFlags.NonPublic | BindingFlags.Instance, Type.DefaultBinder, new Type[] { typeof(string) }, new ParameterModifier[1] { new ParameterModifier(1) });
      if (m_RetrieveLabelDecoratorMethod == null)
      {
        throw new InvalidOperationException("Could not get method to RetrieveLabelDecorator via Reflection");
      }
    }

    private void OnRefreshMenuItem(ToolStripMenuItem item)
    {
      // Existing children are cleared first, so repeated refreshes do not duplicate entries.
      item.DropDownItems.Clear();
      // Only an IDomainTypeConfiguration[] is accepted. Any other result, including a plain empty
      // object[], fails the cast and leaves the drop-down empty.
      var result = DataProvider.GetData(GetDataProviderParameters(item)) as IDomainTypeConfiguration[];
      if (result == null)
      {
        return;
      }

      foreach (var domainType in result)
      {
        var image = GetImageForDomainType(domainType.Id);
        // The label is the configuration's ToString. Tag keeps the configuration for OnChildClick.
        var childItem = new ToolStripMenuItem(domainType.ToString())
          {
            Tag = domainType,
            Image = image,
          };
        childItem.Click += OnChildClick;
        item.DropDownItems.Add(childItem);
      }
    }

    private Image GetImageForDomainType(string id)
    {
      // The decorator id is derived from the domain type id, so "app.customer" becomes
      // "app.customer.labeler". A null result leaves the item without an image.
      var labeler = GetLabeler(id + ".labeler");
      if (labeler != null)
      {
        return m_IconResourceService.GetBitmap(labeler.GetIconId(null));
      }

      return null;
    }

    private ILabelDecorator GetLabeler(string id)
    {
      // Exceptions thrown inside the target method arrive wrapped in a TargetInvocationException,
      // as with any reflective call.
      return (ILabelDecorator)m_RetrieveLabelDecoratorMethod.Invoke(m_LabelDecoratorService, new[] { id });
    }

    protected override void EstablishLink(object destination)
    {
      var item = destination as ToolStripMenuItem;
      if (item == null)
      {
        throw new ArgumentException();
      }

      // Disposing the menu item calls Unlink through MenuItemDisposed, so the link is released
      // together with the item.
      item.Disposed += MenuItemDisposed;

      RefreshMenuItem(item);
      new ToolStripItemActionListenerLink(item, Action);
    }

    protected override void DisestablishLink(object destination)
    {
      var item = destination as ToolStripMenuItem;
      if (!(destination is ToolStripMenuItem))
      {
        throw new ArgumentException();
      }

      item.Disposed -= MenuItemDisposed;
    }

    protected override bool ValidateDestination(object destination)
    {
      // Any non-null ToolStripMenuItem is a valid destination, including the empty one from
      // ProvideDefaultDestination.
      return (destination != null) && (destination is ToolStripMenuItem);
    }

    public override bool CanProvideDefaultDestination
    {
      get { return true; }
    }

    public override object ProvideDefaultDestination(IParameter[] parameters)
    {
      return new ToolStripMenuItem();
    }

    #region Overrides of ActionToToolStripDataLink

    public override string Id
    {
      get { return "domainTypeMenuItemDataLink"; }
    }

    private void RefreshMenuItem(object destination)
    {
      var menuItem = destination as ToolStripMenuItem;
      if (menuItem == null)
      {
        throw new ArgumentException();
      }

      OnRefreshMenuItem(menuItem);
    }

    private void MenuItemDisposed(object sender, EventArgs e)
    {
      Unlink(sender);
    }

    private void OnChildClick(object sender, EventArgs e)
    {
      FocusParentItem(sender);
      // Tag holds the domain type configuration set when the drop-down was built. It is passed to
      // the action as a single-object selection parameter.
      var parameter = ((ToolStripItem)sender).Tag;
      Action.Execute(
        new ActionExecutionArguments(
          this, // source
          new Context(
            "Action Menu Data Link",
            ContextService
            ),
          ContextService.ActiveContexts,
          // parameters of data provider
          new[]
          {
            ObjectSelection.CreateSelectionParameter(parameter),
          }
        ));
    }

    #endregion

    #region Overrides of ActionDataLink

    public override void ReceiveMessage(IMessageBusAware sender, DataChangedEventArgs e)
    {
      // Only messages from action data links bound to an action with the same id are handled; all
      // others are ignored.
      var actionDataLink = sender as ActionDataLink;
      if (actionDataLink == null)
      {
        return;
      }

      if (actionDataLink.Action.Id != Action.Id)
      {
        return;
      }

      switch (e.DataChangedType)
      {
        // A changed data provider may yield a different set of domain types, so every linked menu
        // item is rebuilt. Other change types are ignored.
        case DataChangedType.DataProviderChanged:
          foreach (var destination in Destinations)
          {
            RefreshMenuItem(destination);
          }
          break;
      }
    }

    #endregion
  }
}
