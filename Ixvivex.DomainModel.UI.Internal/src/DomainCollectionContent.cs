/*
 * Presents a plain enumerable of domain objects as a navigator node labelled by its domain type
 * configuration. Unlike the binding-source variant, it cannot observe changes, so its
 * ContentChanged event accepts handlers and drops them.
 */
using System;
using Ixvivex.Core.Runtime;

namespace Ixvivex.DomainModel.UI.Internal
{
  [LabelDecorator("categoryDecorator", IconId = "defaulticons.folder.png")]
  internal class DomainCollectionContent : IContentProvider
  {
    private readonly System.Collections.IEnumerable m_Content;
    private readonly object m_ParentContent;

    /// <summary>
    /// Only the configuration's ToString is kept; the configuration itself is not stored.
    /// </summary>
    public DomainCollectionContent(System.Collections.IEnumerable content, object parentContent, IDomainTypeConfiguration configuration)
    {
      m_Content = content;
      m_ParentContent = parentContent;
      Name = configuration.ToString();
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

    public event EventHandler<EventArgs> ContentChanged
    {
      // Handlers are discarded, so subscribers are never called.
      add { }
      remove { }
    }

    #endregion
  }
}
