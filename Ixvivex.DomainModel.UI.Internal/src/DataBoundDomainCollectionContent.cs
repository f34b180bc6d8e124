/*
 * Presents one domain type's collection as a navigator node backed by a BindingSource. Each
 * ListChanged of the binding source is raised again as ContentChanged, so whoever holds this
 * provider can refresh when items are added, removed or changed. The node's name comes from the
 * domain type configuration. The repository and configuration are exposed to consumers but hidden
 * from property browsing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;

namespace Ixvivex.DomainModel.UI.Internal
{
  [LabelDecorator("categoryDecorator", IconId = "defaulticons.folder.png")]
  internal class DataBoundDomainCollectionContent : IContentProvider
  {
    private readonly BindingSource m_Content;
    private readonly object m_ParentContent;
    private readonly IDomainTypeConfiguration m_Configuration;
    private readonly IDomainRepository m_DomainRepository;

    public DataBoundDomainCollectionContent(BindingSource content, object parentContent, IDomainTypeConfiguration configuration, IDomainRepository domainRepository)
    {
      m_Content = content;
      m_ParentContent = parentContent;
      m_Configuration = configuration;
      m_DomainRepository = domainRepository;
      // The configuration must be non-null, because its ToString becomes the node label.
      Name = configuration.ToString();

      // Through this handler the binding source keeps a reference to this object until the handler
      // is removed.
      m_Content.ListChanged += OnBindingListChanged;
    }

    ~DataBoundDomainCollectionContent()
    {
      m_Content.ListChanged -= OnBindingListChanged;
    }

    [Browsable(false)]
    public IDomainRepository DomainRepository
    {
      get { return m_DomainRepository; }
    }

    [Browsable(false)]
    public IDomainTypeConfiguration Configuration
    {
      get { return m_Configuration; }
    }

    private void OnBindingListChanged(object sender, ListChangedEventArgs e)
    {
      // The list change details are not passed on. Listeners learn only that something changed,
      // not what.
      ContentChanged?.Invoke(this, EventArgs.Empty);
    }

    #region IContentProvider Members

    public string Name { get; private set; }

    public override string ToString()
    {
      return Name;
    }

    [HierarchyDecorator("category.collection")]
    [System.ComponentModel.Browsable(false)]
    public object Content
    {
      get { return m_Content; }
    }

    [System.ComponentModel.Browsable(false)]
    public object ParentContent
    {
      get { return m_ParentContent; }
    }

    public event EventHandler<EventArgs> ContentChanged;

    #endregion
  }
}
