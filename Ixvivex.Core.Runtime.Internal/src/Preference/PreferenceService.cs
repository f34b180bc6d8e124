/*
 * Serves preference pages and page fragments declared as registry extensions, and forwards store
 * lookups to a PreferenceStoreManager. Page and fragment configurations are built on first access,
 * deduplicated by id and kept for the service's lifetime. Pages are linked into a parent/child
 * tree as they are added. GetRootPages wraps the root configurations in PreferencePage objects
 * that call back into GetStore and TryGetPageFragmentConfigurations. StartCore configures the
 * store manager from the store extensions, and Dispose disposes it.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Preference;

namespace Ixvivex.Core.Runtime.Internal.Preference
{
	[Service(typeof(IPreferenceService), typeof(PreferenceService), "ixvivex.core.runtime.preference.preferenceService", "ixvivex.core.runtime.internal",
		Name = OriginalName)]
	internal sealed class PreferenceService : Service, IPreferenceService
	{
		private const string OriginalName = "Preference Service";

		public PreferenceService(IExtensionRegistry registry, PreferenceStoreManager preferenceStoreManager)
		{
			m_Registry = registry;
			m_StoreManager = preferenceStoreManager;
		}
		#region Properties
		private IEnumerable<IExtension> PreferencePageExtensions
		{
			get
			{
				if (m_PreferencePageExtensions == null)
				{
					m_PreferencePageExtensions = m_Registry.GetExtensions("ixvivex.core.runtime.preference.pages");
				}
				return m_PreferencePageExtensions;
			}
		}
		private IEnumerable<IExtension> PageFragmentConfigExtensions
		{
			get
			{
				if (m_PageFragmentConfigExtensions == null)
				{
					m_PageFragmentConfigExtensions = m_Registry.GetExtensions("ixvivex.core.runtime.preference.pageFragments");
				}
				return m_PageFragmentConfigExtensions;
			}
		}

		/// <summary>
		/// Built once from every page extension, so later registry contents are not picked up.
		/// </summary>
		private IDictionary<string, PreferencePageConfig> PageConfigById
		{
			get
			{
				if (m_PageConfigById == null)
				{
					m_PageConfigById = new Dictionary<string, PreferencePageConfig>();
					foreach (var ext in PreferencePageExtensions)
					{
						AddPageConfigsFromExtension(ext);
					}
				}
				return m_PageConfigById;
			}
		}

		private void AddPageConfigsFromExtension(IExtension ext)
		{
			foreach (var cfg in ext.BuildConfigurationsFromXml<PreferencePageConfig>())
			{
				AddPageConfig(cfg);
			}
		}
		/// <summary>
		/// The first configuration with a given id wins, and a later duplicate is dropped together
		/// with its nested pages. For example, if B names A as parent and is added first, the loop
		/// at the end of this method finds nothing; when A arrives, the adoption loop puts B into
		/// A.Pages.
		/// </summary>
		private void AddPageConfig(PreferencePageConfig cfg)
		{
			if (m_PageConfigById.ContainsKey(cfg.Id))
			{
				return;
			}
			m_PageConfigById.Add(cfg.Id, cfg);
			foreach (var child in cfg.Pages)
			{
				// Both branches end with ParentId equal to cfg.Id, so XML nesting takes precedence
				// over a declared ParentId.
				if (string.IsNullOrEmpty(child.ParentId))
				{
					child.ParentId = cfg.Id;
				}
				else if (child.ParentId != cfg.Id)
				{
					// Use the configured nesting instead of ParentId in this case.
					child.ParentId = cfg.Id;
				}
				AddPageConfig(child);
			}
			// Adopts pages added earlier that named this configuration as their parent.
			foreach (var existingCfg in m_PageConfigById)
			{
				if (existingCfg.Value.ParentId == cfg.Id && !cfg.Pages.Contains(existingCfg.Value))
				{
					cfg.Pages.Add(existingCfg.Value);
				}
			}
			// Root pages have nothing to attach to.
			if (string.IsNullOrEmpty(cfg.ParentId)) return;
			// Attaches to the parent only if it is already registered; otherwise the parent adopts
			// this page when it is added later.
			foreach (var kvp in m_PageConfigById)
			{
				if (kvp.Key != cfg.ParentId) continue;
				if (!kvp.Value.Pages.Contains(cfg))
				{
					kvp.Value.Pages.Add(cfg);
				}
				return;
			}
		}
		#endregion // Properties

		#region IPreferenceService Implementation
		public IPreferenceStore GetStore(string id)
		{
			return m_StoreManager.GetStore(id);
		}

		public bool TryGetStore(string id, out IPreferenceStore store)
		{
			return m_StoreManager.TryGetStore(id, out store);
		}

		public bool HasStore(string id)
		{
			return m_StoreManager.HasStore(id);
		}

		private IDictionary<string, PreferencePageFragmentConfig> PageFragmentConfigById
		{
			get
			{
				if (m_PageFragmentConfigById == null)
				{
					m_PageFragmentConfigById = new Dictionary<string, PreferencePageFragmentConfig>();
					foreach (var ext in PageFragmentConfigExtensions)
					{
						AddPageFragmentConfigsFromExtension(ext);
					}
				}
				return m_PageFragmentConfigById;
			}
		}
		/// <summary>
		/// Groups fragments by TargetId from PageFragmentConfigById, in that dictionary's
		/// enumeration order.
		/// </summary>
		private IDictionary<string, List<PreferencePageFragmentConfig>> PageFragmentConfigsByTargetPageId
		{
			get
			{
				if (m_PageFragmentConfigsByTargetPageId == null)
				{
					m_PageFragmentConfigsByTargetPageId = new Dictionary<string, List<PreferencePageFragmentConfig>>();
					foreach (var cfg in PageFragmentConfigById.Values)
					{
						List<PreferencePageFragmentConfig> list;
						if (!m_PageFragmentConfigsByTargetPageId.TryGetValue(cfg.TargetId, out list))
						{
							list = new List<PreferencePageFragmentConfig>();
							m_PageFragmentConfigsByTargetPageId.Add(cfg.TargetId, list);
						}
						list.Add(cfg);
					}
				}
				return m_PageFragmentConfigsByTargetPageId;
			}
		}

		private void AddPageFragmentConfigsFromExtension(IExtension ext)
		{
			foreach (var cfg in ext.BuildConfigurationsFromXml<PreferencePageFragmentConfig>())
			{
				AddPageFragmentConfig(cfg);
			}
		}
		/// <summary>
		/// The first fragment with a given id wins, and later duplicates are ignored.
		/// </summary>
		private void AddPageFragmentConfig(PreferencePageFragmentConfig cfg)
		{
			if (m_PageFragmentConfigById.ContainsKey(cfg.Id))
			{
				return;
			}
			m_PageFragmentConfigById.Add(cfg.Id, cfg);
		}

		/// <summary>
		/// Callers receive a ToArray copy, so only the weak reference holds the list. Once the list
		/// is collected, the next call builds new PreferencePage objects.
		/// </summary>
		public IPreferencePage[] GetRootPages()
		{
			// Re-use already created root pages in every client during a session.
			var pages = (List<IPreferencePage>)m_RootPages.Target;
			if (pages == null)
			{
				pages = new List<IPreferencePage>();
				// Identify root (which do not have a parent id).
				foreach (var cfg in PageConfigById.Values)
				{
					if (string.IsNullOrEmpty(cfg.ParentId))
					{
						// This is a root page.
						pages.Add(new PreferencePage(GetStore, TryGetPageFragmentConfigurations, cfg));
						// Sorting after each insert gives the same final order as sorting once.
						pages.Sort(PreferencePage.ComparePageBySortOrder);
					}
				}
				m_RootPages.Target = pages;
			}

			return pages.ToArray();
		}

		#endregion

		#region Overridden Service Methods
		protected override void StartCore()
		{
			base.StartCore();
			m_StoreManager.Configure(m_Registry.GetExtensions("ixvivex.core.runtime.preference.stores"));
		}

		protected override void StopCore()
		{
			base.StopCore();
		}

		/// <summary>
		/// Hands out the internal list itself; yields null and false when no fragment targets the
		/// page.
		/// </summary>
		public bool TryGetPageFragmentConfigurations(string targetPageId, out IEnumerable<PreferencePageFragmentConfig> cfgs)
		{
			List<PreferencePageFragmentConfig> pfcList;
			if (PageFragmentConfigsByTargetPageId.TryGetValue(targetPageId, out pfcList))
			{
				cfgs = pfcList;
				return true;
			}
			cfgs = null;
			return false;
		}

		/// <summary>
		/// The store manager is disposed whatever the value of disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (m_StoreManager != null)
			{
				m_StoreManager.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion // Overrides

		#region Fields
		private readonly WeakReference m_RootPages = new WeakReference(null);
		private readonly PreferenceStoreManager m_StoreManager;
		private readonly IExtensionRegistry m_Registry;

		private IExtension[] m_PreferencePageExtensions;

		private IExtension[] m_PageFragmentConfigExtensions;

		private Dictionary<string, PreferencePageConfig> m_PageConfigById;
		private Dictionary<string, PreferencePageFragmentConfig> m_PageFragmentConfigById;
		private Dictionary<string, List<PreferencePageFragmentConfig>> m_PageFragmentConfigsByTargetPageId;
		#endregion
	}
}
