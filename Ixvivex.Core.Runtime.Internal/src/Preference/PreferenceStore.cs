/*
 * Wraps one preference object, whose type is given by name and which is created on the first call
 * to GetInnerPreferences. SettingsBase types use their static Default instance and their own Save.
 * Other types are deserialized from bytes returned by the read handler or created fresh, and Save
 * writes them back as XML bytes through the write handler. Change notifications from the instance
 * are relayed through PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.Preference;

namespace Ixvivex.Core.Runtime.Internal.Preference
{
	internal sealed class PreferenceStore : IPreferenceStore
	{
		public PreferenceStore(string id, string implementationType, bool persist, IO.ReadHandler readHandler, IO.WriteHandler writeHandler, ILogProvider logProvider, Func<string, Type> getType, Func<Type, object> createInstance)
		{
			m_Id = id;
			m_ImplementationType = implementationType;
			m_Persist = persist;
			m_ReadHandler = readHandler;
			m_WriteHandler = writeHandler;
			m_LogProvider = logProvider;
			m_GetType = getType;
			m_CreateInstance = createInstance;
		}

		public string Id { get { return m_Id; } }

		private void EnsureInitialized()
		{
			if (m_Initialized)
			{
				return;
			}

			// The flag is set before the work, so if anything below throws, later calls do not
			// retry.
			m_Initialized = true;
			var type = m_GetType(m_ImplementationType);
			if (typeof(SettingsBase).IsAssignableFrom(type))
			{
				m_IsSettingsBaseType = true;
				// The settings type must expose a public static Default property.
				m_Instance = type.GetProperty("Default", BindingFlags.Public | BindingFlags.Static).GetValue(type, null);
			}
			else
			{
				m_IsSettingsBaseType = false;
				byte[] content;
				// With persistence off, or when the read handler reports no stored content, a
				// fresh instance is created.
				if (m_Persist && m_ReadHandler(Id, out content))
				{
					// Try to read the existing settings or create new from scratch.
					try
					{
						// An IXmlSerializable instance is created first and then filled by
						// ReadXml, whereas XmlSerializer constructs its own instance.
						if (typeof(IXmlSerializable).IsAssignableFrom(type))
						{
							m_Instance = m_CreateInstance(type);
							DoWithXmlReader(content, reader => ((IXmlSerializable)m_Instance).ReadXml(reader));
						}
						else
						{
							// Note that all values not stored in the settings file will be reset according XmlSerializer rules.
							DoWithXmlReader(content, reader => m_Instance = new XmlSerializer(type).Deserialize(reader));
						}
					}
					catch
					{
						// Any read or deserialization failure discards the stored content and
						// falls back to a fresh instance.
						m_Instance = m_CreateInstance(type);
					}
				}
				else
				{
					m_Instance = m_CreateInstance(type);
				}
			}
			System.Diagnostics.Trace.Assert(m_Instance != null);

			var notifier = m_Instance as INotifyPropertyChanged;
			if (notifier != null)
			{
				notifier.PropertyChanged += OnInstancePropertyChanged;
			}
		}

		private void OnInstancePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var handler = PropertyChanged;
			if (null != handler)
			{
				var receivers = handler.GetInvocationList();
				// Handlers run from the last subscribed to the first. A throwing handler is logged
				// and rethrown, so the handlers subscribed before it do not run.
				for (var recv = receivers.Length - 1; recv >= 0; recv--)
				{
					var receiver = (PropertyChangedEventHandler)receivers[recv];
					try
					{
						receiver(sender, e);
					}
					catch (Exception ex)
					{
						if (Log.IsErrorEnabled)
						{
							Log.ErrorFormat("! PropertyChangedEventHandler '{0}' threw an Exception: {1}, Message: {2}", receiver.Method.Name, ex.GetType().FullName, ex.Message);
						}
						throw;
					}
				}
			}
		}

		private ILog Log
		{
			get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
		}

		public object GetInnerPreferences()
		{
			EnsureInitialized();
			return m_Instance;
		}

		public void Save()
		{
			// Does nothing before the first GetInnerPreferences call or when persistence is off.
			if (!m_Initialized)
			{
				return;
			}
			if (!m_Persist)
			{
				return;
			}
			if (m_IsSettingsBaseType)
			{
				((SettingsBase)m_Instance).Save();
				return;
			}
			m_WriteHandler(Id, Serialize());
		}

		private byte[] Serialize()
		{
			// WriteXml writes only the content, so the XmlRootAttribute element name is written
			// around it. A type without that attribute cannot be saved.
			if (m_Instance is IXmlSerializable)
			{
				// Adds a wrapper around the content to store the content of the IXmlSerializable like the XmlSerializer would have done.
				var rootAttribute = Attribute.GetCustomAttribute(m_Instance.GetType(), typeof(XmlRootAttribute), true) as XmlRootAttribute;
				if (rootAttribute == null)
				{
					throw new NotSupportedException(string.Format("No {0} set for settings type {1}.", typeof(XmlRootAttribute).Name, m_Instance.GetType()));
				}
				return DoWithXmlWriter(writer =>
					{
						writer.WriteStartElement(rootAttribute.ElementName);
						((IXmlSerializable)m_Instance).WriteXml(writer);
						// Closes e.g. the added root element.
						writer.WriteFullEndElement();
					});
			}
			return DoWithXmlWriter(writer => new XmlSerializer(m_Instance.GetType()).Serialize(writer, m_Instance));
		}

		private static void DoWithXmlReader(byte[] content, Action<XmlReader> action)
		{
			using (var mem = new MemoryStream(content))
			{
				// Fragment reader settings are used to parse the stored bytes.
				using (var reader = XmlReader.Create(mem, Utilities.XmlUtils.CreateFragmentReaderSettings()))
				{
					action(reader);
				}
			}
		}

		private static byte[] DoWithXmlWriter(Action<XmlWriter> action)
		{
			using (var mem = new MemoryStream())
			{
				using (var writer = XmlWriter.Create(mem, Utilities.XmlUtils.CreateDocumentWriterSettings()))
				{
					action(writer);
				}
				// The inner using block has already flushed and closed the writer, so ToArray sees
				// the complete output.
				mem.Flush();
				return mem.ToArray();
			}
		}

		/// <summary>
		/// <see cref="INotifyPropertyChanged.PropertyChanged"/>
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		public override string ToString()
		{
			return Id;
		}

		#region IDisposable Implementation

		/// <summary>
		/// <see cref="IDisposable.Dispose"/>
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only the injected delegates and the log provider are released; the instance and its
		/// PropertyChanged subscription stay.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!m_Disposed)
			{
				if (disposing)
				{
					// Free other state (managed objects).
					m_ReadHandler = null;
					m_WriteHandler = null;
					m_LogProvider = null;
					m_GetType = null;
					m_CreateInstance = null;
				}
				m_Disposed = true;
			}
		}

		#endregion

		private object m_Instance;
		private readonly string m_ImplementationType;
		private readonly bool m_Persist;
		private IO.ReadHandler m_ReadHandler;
		private IO.WriteHandler m_WriteHandler;
		private ILogProvider m_LogProvider;
		private Func<string, Type> m_GetType;
		private Func<Type, object> m_CreateInstance;
		private bool m_IsSettingsBaseType;
		private bool m_Initialized;
		private readonly string m_Id;
		private ILog m_Log;
		private bool m_Disposed;
	}
}
