using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Security;
using System.Xml;
using Ixvivex.Core.Runtime.IO;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal.Preference
{
	/// <summary>
	/// This class can be configured with the stores (extension) service in the default configuration file or selectively for an application.
	/// To use this store as provider for the settings system add a
	/// <code language="xml">
	/// <![CDATA[
	/// <applicationSettings assemblyQualifiedName="Ixvivex.Core.Runtime.Internal.Preference.PreferenceSettingsProvider, Ixvivex.Core.Runtime.Internal">
	/// ]]>
	/// </code>
	/// attribute entry (extension instance) to your stores section of your application’s config file and an
	/// <code language="xml">
	/// <![CDATA[
	/// <property name="SettingsProvider" value="ixvivex.preference.settings" />
	/// ]]>
	/// </code>
	/// entry to your service or extension element (defining your service).
	/// The „ixvivex.preference.settings“ value refers to the store id of this provider inside service system of your application.
	/// </summary>
	internal class PreferenceSettingsProvider : SettingsProvider, IApplicationSettingsProvider
	{
		private const string IxvivexApplicationUserConfig = @"ixvivex.preference.settings";
		private const string ConfigurationRootNodeName = "configuration";
		private const string UserSettingsNodeName = "userSettings";
		private const string ApplicationSettingsNodeName = "applicationSettings";
		private const string FriendlyName = @"PreferenceSettingsProvider";
		/// <summary>
		/// Every field is per thread, while m_Lock is one object shared by all threads. Each thread
		/// initializes and holds its own copy of the document references, store and flags.
		/// </summary>
		[ThreadStatic] private static XmlNode m_RootNode;
		[ThreadStatic] private static XmlNode m_UserSettingsNode;
		[ThreadStatic] private static XmlNode m_ApplicationSettingsNode;
		[ThreadStatic] protected static XmlDocument m_XmlDoc;
		[ThreadStatic] private static bool m_Initialized;
		[ThreadStatic] private static bool m_Enabled;
		[ThreadStatic] private static IPreferenceStore m_Store;
		[ThreadStatic] private static string m_ApplicationName;

		/// <summary>
		/// The first assignment is taken as given. Afterwards only the same non-empty name is
		/// accepted, and any other value throws NotSupportedException. The name returns to null
		/// when the platform is disposed.
		/// </summary>
		public override string ApplicationName
		{
			get { return m_ApplicationName; }
			set
			{
				if (m_ApplicationName == null)
				{
					m_ApplicationName = value;
					return;
				}
				if (string.IsNullOrEmpty(value))
				{
					var message = "Internal error: Unexpected behaviour in PreferenceSettingsProvider (Trying to initialize the thread-static ApplicationName with null or empty value. Going to throw NotSupportedException).";
					Trace.TraceWarning(message);
					throw new NotSupportedException(message);
				}
				if (m_ApplicationName != value)
				{
					var message = string.Format("Internal error: Unexpected behaviour in PreferenceSettingsProvider (Trying to set the already initialized thread-static ApplicationName '{0}' to '{1}'. Going to throw NotSupportedException).", m_ApplicationName, value);
					Trace.TraceWarning(message);
					throw new NotSupportedException(message);
				}
			}
		}

		public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
		{
			EnsureStaticInitialization();

			if (!m_Enabled)
			{
				return;
			}

			if (RunningInTestsWithoutPlatform())
			{
				// This happens during unit-testing... e.g. the testrunner does not run with app.config or an empty one etc. 
				// In these cases, we can't provide persisted settings (there may be none), but we don't need any
				// persistence anyway. We may return "silently" here.
				return;
			}

			lock (m_Lock)
			{
				if (Platform.Instance != null)
				{
					if (Platform.Instance.Log.IsDebugEnabled)
					{
						Platform.Instance.Log.DebugFormat("PreferenceSettingsProvider.SetPropertyValues: Writing " + collection.Count + " values.");
					}
				}

				// Every value is written under the lock, then the store is saved once for the
				// whole batch.
				foreach (SettingsPropertyValue value in collection)
				{
					SetPropertyValue(value.Property, value, context);
				}
				m_Store.Save();
			}
		}

		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
		{
			EnsureStaticInitialization();
			var values = new SettingsPropertyValueCollection();

			foreach (SettingsProperty setting in collection)
			{
				var value = new SettingsPropertyValue(setting);
				string persistedValue;
				if (m_Enabled)
				{
					if (!RunningInTestsWithoutPlatform())
					{
						if (TryReadPersistedPropertyValue(setting, context, out persistedValue))
						{
							value.SerializedValue = persistedValue;
						}
					}
				}
				// It's important to add all values to the collection also if the value could not be read from store,
				// because this will cause using the DefaultValue defined in the settings file, which is expected code behavior.
				values.Add(value);
			}
			return values;
		}

		/// <summary>
		/// Accepts only a null or empty name and a null collection. The provider always registers
		/// under FriendlyName.
		/// </summary>
		public override void Initialize(string name, NameValueCollection collection)
		{
			if (!string.IsNullOrEmpty(name))
			{
				var message = string.Format("Internal error: Unexpected behaviour in PreferenceSettingsProvider (Initialize was called with an assigned name parameter of '{0}').", name);
				Trace.TraceWarning(message);
				throw new NotSupportedException(message);
			}
			if (collection != null)
			{
				var message = string.Format("Internal error: Unexpected behaviour in PreferenceSettingsProvider (Initialize was called with a non-empty collection containing the values '{0}').", string.Join(", ", collection.AllKeys));
				Trace.TraceWarning(message);
				throw new NotSupportedException(message);
			}
			base.Initialize(FriendlyName, collection);
		}

		#region Private Methods

		/// <summary>
		/// Runs once per thread. In a test run without a platform it returns without marking itself
		/// initialized, so each later call tries again. m_Enabled stays false there, so reads and
		/// writes are skipped.
		/// </summary>
		private void EnsureStaticInitialization()
		{
			lock (m_Lock)
			{
				if (m_Initialized)
				{
					return;
				}
				if (RunningInTestsWithoutPlatform())
				{
					// This happens during unit-testing... e.g. the testrunner does not run with app.config or an empty one etc. 
					// In these cases, we can't provide persisted settings (there may be none), but we don't need any
					// persistence anyway. It's important that we don't access the platform-object in the following code. We will not be
					// initialized in such a situation. In a real use case this will lead to an exception.
					return;
				}
				if (Platform.Instance == null)
				{
					// Platform could not have been created.
					throw new InvalidOperationException("Failed to initialize PreferenceSettingsProvider (platform instance is null).");
				}
				m_Enabled = Platform.Instance.Product.PlatformConfiguration.Preferences.Enabled;
				// Disposal resets the state, so a later platform instance triggers a fresh
				// initialization.
				Platform.Instance.Disposed += HandlePlatformInstanceDisposed;

				// The store's inner object is an XmlDocument, and this provider edits that same
				// instance in place, so m_Store.Save persists these edits.
				Platform.Instance.PreferenceStoreManager.AddStore(IxvivexApplicationUserConfig, typeof(XmlDocument).AssemblyQualifiedName);
				m_Store = Platform.Instance.PreferenceStoreManager.GetStore(IxvivexApplicationUserConfig);
				// Uses the system's XmlDocument instance.
				m_XmlDoc = (XmlDocument)m_Store.GetInnerPreferences();
				// An empty document gets the configuration/userSettings/applicationSettings
				// skeleton. Otherwise existing nodes are reused, and SelectSingleNode yields null
				// for a missing section.
				if (!m_XmlDoc.HasChildNodes)
				{
					CreateDefaultXmlElements();
				}
				else
				{
					// Use the existing structure.
					m_RootNode = m_XmlDoc.DocumentElement;
					m_UserSettingsNode = m_RootNode.SelectSingleNode(@"./" + UserSettingsNodeName);
					m_ApplicationSettingsNode = m_RootNode.SelectSingleNode(@"./" + ApplicationSettingsNodeName);
				}
				m_Initialized = true;
			}
		}

		private void CreateDefaultXmlElements()
		{
			m_RootNode = m_XmlDoc.CreateElement(ConfigurationRootNodeName);
			m_UserSettingsNode = m_XmlDoc.CreateElement(UserSettingsNodeName);
			m_RootNode.AppendChild(m_UserSettingsNode);
			m_ApplicationSettingsNode = m_XmlDoc.CreateElement(ApplicationSettingsNodeName);
			m_RootNode.AppendChild(m_ApplicationSettingsNode);
			m_XmlDoc.AppendChild(m_RootNode);
		}

		private bool RunningInTestsWithoutPlatform()
		{
			var runningInTestApp = Utilities.Utils.RunsInTestApplication();
			return runningInTestApp && Platform.Instance == null;
		}

		private void HandlePlatformInstanceDisposed(object sender, PlatformDisposedEventArgs e)
		{
			UninitializeStatics();
		}

		private void UninitializeStatics()
		{
			lock (m_Lock)
			{
				m_RootNode = null;
				m_UserSettingsNode = null;
				m_ApplicationSettingsNode = null;
				m_XmlDoc = null;
				m_Initialized = false;
				// Restores the state from before initialization, so the next call starts over.
				m_Enabled = true;
				m_Store = null;
				m_ApplicationName = null;
			}
		}

		private static bool TryReadPersistedPropertyValue(SettingsProperty setting, SettingsContext context, out string persistedValue)
		{
			string path = GetXPathQueryProperty(setting, context);
			// String values are read back as unescaped text, other values through InnerXml as
			// SerializeToXmlElement stored them.
			XmlNode valueNode = m_XmlDoc.SelectSingleNode(path + "/value");
			if (valueNode == null)
			{
				persistedValue = null;
				return false;
			}
			persistedValue = setting.SerializeAs == SettingsSerializeAs.String ? valueNode.InnerText : valueNode.InnerXml;
			return true;
		}

		private static void SetPropertyValue(SettingsProperty setting, SettingsPropertyValue value, SettingsContext context)
		{
			string path = GetXPathQueryProperty(setting, context);
			XmlNode propertyNode = m_XmlDoc.SelectSingleNode(path);
			if (propertyNode != null)
			{
				// Replace existing value.
				XmlNode valueNode = SerializeToXmlElement(setting, value);
				// RemoveAll also drops attributes, leaving the property node holding only the new
				// value.
				propertyNode.RemoveAll();
				propertyNode.AppendChild(valueNode);
			}
			else
			{
				// Create new nodes.
				CreatePropertyNode(setting, value, context);
			}
		}
		/// <summary>
		/// The section element is created on first write, under the scope that matches the
		/// setting's attribute.
		/// </summary>
		private static void CreatePropertyNode(SettingsProperty setting, SettingsPropertyValue value, SettingsContext context)
		{
			string xpathSection = GetXPathQuerySection(setting, context);
			XmlNode scopeNode = m_XmlDoc.SelectSingleNode(xpathSection);
			if (scopeNode == null)
			{
				scopeNode = m_XmlDoc.CreateElement(GetSectionName(context));
				if (!IsUserScoped(setting))
					m_ApplicationSettingsNode.AppendChild(scopeNode);
				else
					m_UserSettingsNode.AppendChild(scopeNode);
			}
			XmlNode propertyNode = m_XmlDoc.CreateElement(setting.Name);
			propertyNode.AppendChild(SerializeToXmlElement(setting, value));
			scopeNode.AppendChild(propertyNode);
		}

		/// <summary>
		/// Example: a user-scoped "Width" in group "MyApp.Settings" with no SettingsKey gives
		/// "configuration/userSettings/MyApp.Settings/Width". With SettingsKey "k", the section
		/// becomes "MyApp.Settings.k".
		/// </summary>
		private static string GetXPathQueryProperty(SettingsProperty setting, SettingsContext context)
		{
			string section = GetXPathQuerySection(setting, context);
			if (!string.IsNullOrEmpty(setting.Name))
			{
				section += @"/" + setting.Name;
			}
			return section;
		}
		private static string GetXPathQuerySection(SettingsProperty setting, SettingsContext context)
		{
			if (m_XmlDoc.DocumentElement == null)
			{
				throw new InvalidOperationException("No root element.");
			}

			string path = m_XmlDoc.DocumentElement.LocalName + @"/";
			if (!IsUserScoped(setting))
			{
				path += ApplicationSettingsNodeName;
			}
			else
			{
				path += UserSettingsNodeName;
			}
			path += @"/" + GetSectionName(context);
			return path;
		}

		private static bool IsUserScoped(SettingsProperty prop)
		{
			return (prop.Attributes.ContainsKey(typeof(UserScopedSettingAttribute)));
		}

		/// <summary>
		/// Binary values become Base64, and a null value gives an empty &lt;value/&gt;. String
		/// values are escaped so that InnerXml parses them as text. Other values are inserted as
		/// markup, with any XML declaration dropped because it cannot sit inside an element.
		/// </summary>
		internal static XmlNode SerializeToXmlElement(SettingsProperty setting, SettingsPropertyValue value)
		{
			var valueNode = m_XmlDoc.CreateElement("value");
			string stringValue = value.SerializedValue as string;
			XmlNode xpdecl;

			if (stringValue == null && setting.SerializeAs == SettingsSerializeAs.Binary)
			{
				byte[] binaryValue = value.SerializedValue as byte[];
				if (binaryValue != null)
				{
					stringValue = Convert.ToBase64String(binaryValue);
				}
			}

			if (stringValue == null)
			{
				stringValue = string.Empty;
			}

			if (setting.SerializeAs == SettingsSerializeAs.String)
			{
				stringValue = SecurityElement.Escape(stringValue);
			}

			valueNode.InnerXml = stringValue;

			// Remove PreferenceSettingsProvider's xml declaration node.
			xpdecl = null;
			foreach (XmlNode childNode in valueNode.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.XmlDeclaration)
				{
					xpdecl = childNode;
					break;
				}
			}
			if (xpdecl != null)
			{
				valueNode.RemoveChild(xpdecl);
			}
			return valueNode;
		}

		private static string GetSectionName(SettingsContext context)
		{
			string sectionName;
			string groupName = (string)context["GroupName"];
			var settingsKey = (string)context["SettingsKey"];
			sectionName = groupName;
			if (!string.IsNullOrEmpty(settingsKey))
			{
				sectionName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", groupName, settingsKey);
			}
			// EncodeLocalName turns characters not allowed in XML names into _xHHHH_ escapes, so
			// the section name works both as an element name and in the XPath.
			return XmlConvert.EncodeLocalName(sectionName);
		}

		#endregion // Private Methods

		#region IApplicationSettingsProvider Members

		/// <summary>
		/// <see cref="IApplicationSettingsProvider.GetPreviousVersion(SettingsContext, SettingsProperty)"/>
		/// </summary>
		public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
		{
			// No earlier version is ever reported.
			return null;
		}

		/// <summary>
		/// <see cref="IApplicationSettingsProvider.Reset(SettingsContext)"/>
		/// </summary>
		public void Reset(SettingsContext context)
		{
			// Removes this context's section from both scopes; the sections of other settings
			// classes in the shared document stay. Nothing is saved here.
			EnsureStaticInitialization();

			foreach (XmlNode scopeNode in new[] { m_UserSettingsNode, m_ApplicationSettingsNode })
			{
				XmlNode sectionNode = scopeNode.SelectSingleNode(@"./" + GetSectionName(context));
				if (sectionNode != null)
				{
					scopeNode.RemoveChild(sectionNode);
				}
			}
		}

		/// <summary>
		/// <see cref="IApplicationSettingsProvider.Upgrade(SettingsContext, SettingsPropertyCollection)"/>
		/// </summary>
		public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
		{
			// Empty.
		}

		#endregion

		// This object is used for locking access for initialization.
		private static readonly object m_Lock = new object();
	}
}
