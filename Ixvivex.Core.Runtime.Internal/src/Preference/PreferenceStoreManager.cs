/*
 * Keeps preference-store extensions by id and creates a PreferenceStore for an id only on its
 * first lookup, caching it for later calls. Configure must run exactly once after construction;
 * each lookup and AddStore before it throws InvalidOperationException. Stores read and write their
 * content through callbacks that go to a directory lock on the configured path when preferences
 * are enabled, and do nothing when disabled. Disposing releases the created stores and the lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixvivex.Core.Runtime.IO;
using Ixvivex.Core.Runtime.Preference;

namespace Ixvivex.Core.Runtime.Internal.Preference
{
	internal sealed class PreferenceStoreManager : IDisposable
	{
		public bool TryGetStore(string id, out IPreferenceStore store)
		{
			EnsureConfigured();
			// A store already created wins; otherwise a configured extension is turned into a
			// store now, so with extension ui configured the first call creates the store and
			// later calls return that same instance.
			if (m_StoreById.TryGetValue(id, out store))
				return true;

			IExtension extension;
			if (m_StoreExtensionById.TryGetValue(id, out extension))
			{
				store = AddStore(extension.Id, extension.Implementation);
				return true;
			}
			store = null;
			return false;
		}

		private ILog Log
		{
			get
			{
				if (m_LazyLog == null)
				{
					m_LazyLog = m_LogProvider.GetLogger(PreferenceStoreManagerLogName);
				}
				return m_LazyLog;
			}
		}

		public IPreferenceStore GetStore(string id)
		{
			EnsureConfigured();
			IPreferenceStore store;
			if (TryGetStore(id, out store))
				return store;
			throw new ComponentLookupException(id);
		}

		public bool HasStore(string id)
		{
			EnsureConfigured();
			// True for a configured id even before its store exists, and creates nothing.
			return m_StoreById.ContainsKey(id) || m_StoreExtensionById.ContainsKey(id);
		}

		public void Configure(IEnumerable<IExtension> extensions)
		{
			if (m_Configured)
				throw new InvalidOperationException("Preference store manager cannot be configured twice.");
			// Set before the loop, so a duplicate id that throws midway still leaves the manager
			// configured with the extensions added so far, and a second Configure is refused.
			m_Configured = true;

			foreach (IExtension extension in extensions)
			{
				if (m_StoreExtensionById.ContainsKey(extension.Id))
				{
					throw new PlatformConfigurationException(
						string.Format(
							CultureInfo.InvariantCulture,
							"Failed to add preference store with id '{0}' (another store with this id already exists).",
							extension.Id));
				}

				m_StoreExtensionById[extension.Id] = extension;
			}

			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat("Configured with {0} extensions.", m_StoreExtensionById.Count);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private readonly ILogProvider m_LogProvider;
		private readonly IDictionary<string, IExtension> m_StoreExtensionById = new Dictionary<string, IExtension>();
		private readonly Func<string, Type> m_GetType;

		private readonly WeakReaderWriterDirectoryLock m_PreferencesDirectoryLockOrNull;
		private readonly Dictionary<string, IPreferenceStore> m_StoreById = new Dictionary<string, IPreferenceStore>();

		private bool m_Disposed;
		private bool m_Configured;
		private ILog m_LazyLog;

		private const string PreferenceStoreManagerLogName = "PreferenceStoreManager";

		private readonly string m_Path;
		private readonly bool m_Enabled;

		internal PreferenceStoreManager(
			ILogProvider logProvider,
			IPlatformPreferencesConfiguration preferencesConfiguration,
			Func<string, Type> getType)
		{
			m_LogProvider = logProvider;
			m_Path = preferencesConfiguration.Path;
			m_Enabled = preferencesConfiguration.Enabled;
			m_GetType = getType;

			if (m_Enabled)
			{
				// The lock exists only when enabled; the read, write and dispose paths each check
				// m_Enabled before touching it.
				m_PreferencesDirectoryLockOrNull = new WeakReaderWriterDirectoryLock(
					m_Path,
					ReaderWriterDirectoryAccess.None,
					m_LogProvider,
					PreferenceStoreManagerLogName);
			}

			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat("Created (enabled is {0}, path is {1}).", m_Enabled, m_Path);
			}
		}

		internal IPreferenceStore AddStore(string id, string implementation)
		{
			EnsureConfigured();
			if (m_StoreById.ContainsKey(id))
			{
				throw new PlatformConfigurationException(
					string.Format(
						CultureInfo.InvariantCulture,
						"Failed to add preference store with id '{0}' (another store with same id already exists).",
						id));
			}

			PreferenceStore store = new PreferenceStore(
				id,
				implementation,
				m_Enabled,
				ReadStoreContent,
				WriteStoreContent,
				m_LogProvider,
				m_GetType,
				CreateInnerStoreInstance);
			m_StoreById[store.Id] = store;

			if (Log.IsDebugEnabled)
			{
				Log.DebugFormat("Adding store {0}.", id);
			}

			return store;
		}

		private static readonly byte[] m_EmptyContent = new byte[] { };

		private object CreateInnerStoreInstance(Type arg)
		{
			// Activator.CreateInstance needs a public parameterless constructor on the type and
			// throws MissingMethodException otherwise.
			return Activator.CreateInstance(arg);
		}

		private bool WriteStoreContent(string relativefilename, byte[] content)
		{
			return m_Enabled && m_PreferencesDirectoryLockOrNull.TryWrite(relativefilename, content);
		}

		private bool ReadStoreContent(string relativefilename, out byte[] content)
		{
			// When disabled, reading reports false with an empty array, so content is never null
			// on that path.
			if (m_Enabled)
				return m_PreferencesDirectoryLockOrNull.TryRead(relativefilename, out content);
			content = m_EmptyContent;
			return false;
		}

		private void Dispose(bool disposing)
		{
			if (Log.IsDebugEnabled)
				Log.Debug("Disposing.");

			// The debug message is logged on every call, but the work below runs only once; with
			// disposing false or preferences disabled, only the flag is set.
			if (!m_Disposed)
			{
				if (disposing)
				{
					if (m_Enabled)
					{
						foreach (IPreferenceStore store in m_StoreById.Values)
						{
							store.Dispose();
						}
						m_PreferencesDirectoryLockOrNull.Dispose();
					}
				}
				m_Disposed = true;
			}
		}

		private void EnsureConfigured()
		{
			if (!m_Configured)
				throw new InvalidOperationException("Preference store manager is not configured yet.");
		}
	}
}
