/*
 * Clears the selection when the selected domain object is deleted. Start subscribes to the domain
 * model message bus's ItemDeleted event and registers this service as a selection provider; Stop
 * undoes both. A deleted item matches when it equals the current object selection or any element
 * of a structured selection, either directly or through an adapter's Adapted object. On a match
 * the service raises SelectionChanging and then SelectionChanged, both carrying an empty
 * selection, so listeners drop the stale object. The service never holds a selection of its own.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.UI;

namespace Ixvivex.DomainModel.UI
{
  [Service(typeof(IDomainModelUserInterfaceLinkService), typeof(DomainModelUserInterfaceLinkService),
      "ixvivex.DomainModel.ui.domainModelUserInterfaceLinkService", "ixvivex.domainModel.ui.internal",
      Name = "Domain Model User Interface Link Service")]
  internal sealed class DomainModelUserInterfaceLinkService : IDomainModelUserInterfaceLinkService
  {
    private readonly IDomainModelService m_DomainModelService;
    private readonly ISelectionService m_SelectionService;
    /// <summary>
    /// One shared instance, holding an empty selection and this service as source, is raised for
    /// every matching deletion.
    /// </summary>
    private readonly SelectionChangeEventArgs m_SelectionChangeEventArgs;
    private static readonly ISelection EmptySelection = new EmptySelection();
    /// <summary>
    /// Serves as both the service id and the selection provider id.
    /// </summary>
    private const string OriginalName = "Domain Model User Interface Link Service";

    #region Construction

    public DomainModelUserInterfaceLinkService(IDomainModelService domainModelService, ISelectionService selectionService)
    {
      m_DomainModelService = domainModelService;
      m_SelectionService = selectionService;

      // this could be different per method call but for performance reasons we'll create it here instead of creating many small instances over and over again
      m_SelectionChangeEventArgs = new SelectionChangeEventArgs(EmptySelection, this);
    }

    #endregion

    #region IService Members

    public string Id
    {
      get { return OriginalName; }
    }

    #endregion

    #region IRuntimePart Members

    public void Start()
    {
      Link();
    }

    private void Link()
    {
      m_DomainModelService.MessageBus.ItemDeleted += MessageBusItemDeleted;
      m_SelectionService.Register(this);
    }

    private void MessageBusItemDeleted(object sender, ItemDeletedEventArgs e)
    {
      // There is nothing to clear when no selection, or an empty one, is current.
      if ((m_SelectionService.CurrentSelection == null) || m_SelectionService.CurrentSelection.Empty)
      {
        return;
      }

      // verify all cases of selections
      var os = m_SelectionService.CurrentSelection as IObjectSelection;
      // An object selection is checked first. A match broadcasts the empty selection and ends the
      // handler.
      if (os != null && MatchesDeletedItem(e.Item, os.SelectedElement))
      {
        // clear our selection, i.e., broadcast an empty selection
        SelectionChanging(this, m_SelectionChangeEventArgs);
        SelectionChanged(this, m_SelectionChangeEventArgs);
        return;
      }

      // A structured selection matches when any one of its selected elements refers to the deleted
      // item.
      var ss = m_SelectionService.CurrentSelection as IStructuredSelection;
      if (ss != null)
      {
        if (StructuredSelectionContaints(ss, e.Item))
        {
          // clear our selection, i.e., broadcast an empty selection
          SelectionChanging(this, m_SelectionChangeEventArgs);
          SelectionChanged(this, m_SelectionChangeEventArgs);
          return;
        }
      }
    }

    private static bool MatchesDeletedItem(object deleted, object item)
    {
      // This is the static object.Equals, so two nulls count as a match. For an adapter the
      // wrapped object is compared, so an adapter around a deleted entity matches that entity.
      return Equals(deleted, item)
        || (item is IAdapter && Equals(((IAdapter)item).Adapted, deleted));
    }

    private static bool StructuredSelectionContaints(IStructuredSelection structuredSelection, object item)
    {
      var c = structuredSelection.SelectedElements;
      foreach (var e in c)
      {
        if (MatchesDeletedItem(item, e))
        {
          return true;
        }
      }

      return false;
    }

    public void Stop()
    {
      Unlink();
    }

    private void Unlink()
    {
      m_DomainModelService.MessageBus.ItemDeleted -= MessageBusItemDeleted;
      // Undoes both steps of Link: the ItemDeleted handler and the selection provider
      // registration.
      m_SelectionService.Unregister(this);
    }

    #endregion

    #region ISelectionProvider Members

    public string SelectionProviderId
    {
      get { return OriginalName; }
    }

    public event EventHandler<SelectionChangeEventArgs> SelectionChanging;
    public event EventHandler<SelectionChangeEventArgs> SelectionChanged;

    public ISelection GetCurrentSelection()
    {
      // should never be used to lookup this active service anyway
      return EmptySelection;
    }

    public void Select(params object[] objects)
    {
      // should never be called because we never intend to have this active service as our provider's selection
    }

    #endregion
  }
}
