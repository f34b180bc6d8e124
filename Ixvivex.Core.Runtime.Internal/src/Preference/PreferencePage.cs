/*
 * Builds the runtime tree of a preference page from its configuration. Child pages and elements
 * come first from the page's own config, then from each fragment config that the fragment accessor
 * returns for this page's Id. Both lists are built on first access and cached, so later config
 * changes are not seen. Child pages get the same store lookup and fragment accessor, so fragments
 * are merged again at every level of the tree. Elements receive the store lookup and resolve their
 * store only when a value is read.
 */
using Ixvivex.Core.Runtime.Preference;

using System;
using System.Collections.Generic;
using System.ComponentModel;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  /// <summary>
  /// The attached provider makes TypeDescriptor consumers see the page's elements as its properties
  /// instead of the members of this class.
  /// </summary>
  [TypeDescriptionProvider(typeof(PreferencePageTypeDescriptionProvider))]
  internal class PreferencePage : PreferenceRuntimePart, IPreferencePage
  {
    public PreferencePage(Func<string, IPreferenceStore> getStoreById, TryGetPageFragmentConfigurations pageFragmentAccessor, PreferencePageConfig cfg) : base(cfg)
    {
      if (getStoreById == null)
      {
        throw new ArgumentNullException(nameof(getStoreById));
      }
      if (pageFragmentAccessor == null)
      {
        throw new ArgumentNullException(nameof(pageFragmentAccessor));
      }
      if (cfg == null)
      {
        throw new ArgumentNullException(nameof(cfg));
      }
      m_GetStoreById = getStoreById;
      m_PageFragmentAccessor = pageFragmentAccessor;
      m_Cfg = cfg;
    }

    public string Name
    {
      get { return m_Cfg.Name; }
    }

    public string ParentId
    {
      get { return m_Cfg.ParentId; }
    }

    public int SortOrder
    {
      get { return m_Cfg.SortOrder; }
    }

    public ICollection<IPreferencePage> Pages
    {
      get
      {
        if (m_Pages == null)
        {
          m_Pages = new List<IPreferencePage>();
          foreach (var pageCfg in m_Cfg.Pages)
          {
            AddPage(pageCfg);
          }
          foreach (var fragment in Fragments)
          {
            foreach (var pageCfg in fragment.Pages)
            {
              AddPage(pageCfg);
            }
          }

          // Pages from the config and from fragments are ordered together by SortOrder. List.Sort
          // is not stable, so pages with equal SortOrder may not keep the order they were added
          // in. A page whose XML has no sortOrder gets int.MaxValue and sorts after numbered
          // pages.
          m_Pages.Sort(ComparePageBySortOrder);
        }
        return m_Pages;
      }
    }

    private void AddPage(PreferencePageConfig cfg)
    {
      m_Pages.Add(new PreferencePage(m_GetStoreById, m_PageFragmentAccessor, cfg));
    }

    private IEnumerable<PreferencePageFragmentConfig> Fragments
    {
      get
      {
        // When the accessor reports no fragments for this Id, an empty list is stored. Pages and
        // Elements can then enumerate without a null check, and the accessor is not asked again.
        if (m_Fragments == null && !m_PageFragmentAccessor(Id, out m_Fragments))
        {
          m_Fragments = new List<PreferencePageFragmentConfig>();
        }

        return m_Fragments;
      }
    }

    public ICollection<IPreferencePageElement> Elements
    {
      get
      {
        // Elements are not sorted. Own elements come first, then each fragment's elements in the
        // order the fragments are returned.
        if (m_Elements == null)
        {
          m_Elements = new List<IPreferencePageElement>();
          foreach (var elementCfg in m_Cfg.Elements)
          {
            AddElement(elementCfg);
          }
          foreach (var fragment in Fragments)
          {
            foreach (var elementCfg in fragment.Elements)
            {
              AddElement(elementCfg);
            }
          }
        }

        return m_Elements;
      }
    }

    private void AddElement(PreferencePageElementConfig cfg)
    {
      m_Elements.Add(new PreferencePageElement(cfg, m_GetStoreById));
    }

    /// <summary>
    /// Orders ascending by SortOrder, so pages with 5, 1 and int.MaxValue come out as 1, 5,
    /// int.MaxValue.
    /// </summary>
    public static int ComparePageBySortOrder(IPreferencePage firstPageToCompare, IPreferencePage secondPageToCompare)
    {
      return firstPageToCompare.SortOrder.CompareTo(secondPageToCompare.SortOrder);
    }

    private readonly Func<string, IPreferenceStore> m_GetStoreById;
    private readonly TryGetPageFragmentConfigurations m_PageFragmentAccessor;
    private readonly PreferencePageConfig m_Cfg;
    private List<IPreferencePage> m_Pages;
    private IEnumerable<PreferencePageFragmentConfig> m_Fragments;
    private List<IPreferencePageElement> m_Elements;
  }
}
