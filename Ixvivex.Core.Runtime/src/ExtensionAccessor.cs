/*
 * Gives access to the extensions registered under one extension point in an IExtensionRegistry.
 * The registry is queried on first use, and the extensions are kept in a dictionary keyed by
 * extension id, so later registry changes are not seen. Implementations fetched through
 * GetExtensionImplementation, and parsed configurations, are cached per id, while
 * CreateExtensionImplementation builds a new object on each call. An unknown id throws
 * ArgumentException, and a null or empty id throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime {
	public class ExtensionAccessor : IExtensionAccessor {

		#region Fields

		private readonly string m_PointId;
		private readonly IExtensionRegistry m_ExtensionRegistry;

		private IDictionary<string, IExtension> m_Extensions;
		/// <summary>
		/// Holds implementations keyed by extension id, whatever type each was first requested as.
		/// </summary>
		private IDictionary<string, object> m_Instances;
		/// <summary>
		/// Holds configurations as IXmlSerializable, so one dictionary can hold any configuration
		/// type.
		/// </summary>
		private IDictionary<string, IList<IXmlSerializable>> m_Configurations;

		private Ixvivex.Core.Utilities.IReadOnlyCollection<IExtension> m_RegisteredExtensions;

		#endregion Fields

		#region Constructor

		public ExtensionAccessor(string pointId, IExtensionRegistry extensionRegistry) {
			if (string.IsNullOrEmpty(pointId)) {
				throw new ArgumentNullException("pointId");
			}

			if (extensionRegistry == null) {
				throw new ArgumentNullException("extensionRegistry");
			}

			m_PointId = pointId;
			m_ExtensionRegistry = extensionRegistry;
		}

		#endregion Constructor

		#region Properties

		private IDictionary<string, IExtension> Extensions {
			get {
				if (m_Extensions == null) {
					m_Extensions = new Dictionary<string, IExtension>();
					// Dictionary.Add throws ArgumentException if the registry returns two
					// extensions with the same Id.
					foreach (IExtension extension in ExtensionRegistry.GetExtensions(PointId)) {
						m_Extensions.Add(extension.Id, extension);
					}
				}
				return m_Extensions;
			}
		}

		private IDictionary<string, object> Instances {
			get { return m_Instances ?? (m_Instances = new Dictionary<string, object>()); }
		}

		private IDictionary<string, IList<IXmlSerializable>> Configurations {
			get { return m_Configurations ?? (m_Configurations = new Dictionary<string, IList<IXmlSerializable>>()); }
		}


		private IExtensionRegistry ExtensionRegistry {
			get { return m_ExtensionRegistry; }
		}

		public string PointId {
			get { return m_PointId; }
		}


		public bool HasExtension(string extensionId) {
			// A null id makes ContainsKey throw ArgumentNullException.
			return Extensions.ContainsKey(extensionId);
		}

		public IExtension GetExtension(string extensionId) {
			ThrowOnInvalidExtensionId(extensionId);

			return Extensions[extensionId];
		}

		private void ThrowOnInvalidExtensionId(string extensionId) {
			if (string.IsNullOrEmpty(extensionId)) {
				throw new ArgumentNullException("extensionId");
			}

			if (!HasExtension(extensionId)) {
				throw new ArgumentException("Extension with id " + extensionId + " not found!");
			}
		}

		public Ixvivex.Core.Utilities.IReadOnlyCollection<IExtension> RegisteredExtensions {
			get {
				if (m_RegisteredExtensions == null) {
					// A snapshot is taken once. Its order follows the dictionary's value
					// enumeration.
					IExtension[] arrayToCopy = new IExtension[Extensions.Count];
					Extensions.Values.CopyTo(arrayToCopy, 0);
					m_RegisteredExtensions = new Ixvivex.Core.Utilities.ReadOnlyCollection<IExtension>(arrayToCopy);
				}
				return m_RegisteredExtensions;
			}
		}

		public TInstance GetExtensionImplementation<TInstance>(string extensionId) {

			if (string.IsNullOrEmpty(extensionId)) {
				throw new ArgumentNullException("extensionId");
			}

			if (Instances.ContainsKey(extensionId)) {
				// The cached object is cast to the type asked for now. Asking for the same id with
				// an incompatible type throws InvalidCastException.
				return (TInstance) Instances[extensionId];
			}

			TInstance instance = GetExtension(extensionId).BuildTransient<TInstance>();
			// m_Instances is used directly because the Instances access above has already created
			// the dictionary.
			m_Instances.Add(extensionId, instance);
			return instance;
		}

		public TInstance CreateExtensionImplementation<TInstance>(string extensionId) {
			if (string.IsNullOrEmpty(extensionId)) {
				throw new ArgumentNullException("extensionId");
			}

			// Not cached, so each call builds a separate instance.
			return GetExtension(extensionId).BuildTransient<TInstance>();
		}


		public IEnumerable<TImplementation> GetExtensionImplementations<TImplementation>() {
			// ToList forces every implementation to be built now, and each one goes into the
			// instance cache.
			return Extensions.Keys.Select(extensionId => GetExtensionImplementation<TImplementation>(extensionId)).ToList();
		}


		public IEnumerable<TConfiguration> GetExtensionConfigurations<TConfiguration>(string extensionId) where TConfiguration : IXmlSerializable, new() {

			if (string.IsNullOrEmpty(extensionId)) {
				throw new ArgumentNullException("extensionId");
			}

			if (Configurations.ContainsKey(extensionId)){
				// Cast is lazy, so a mismatched TConfiguration for a cached id fails only when the
				// result is enumerated.
				return Configurations[extensionId].Cast<TConfiguration>();
			}

			// The parsed configurations are copied into a list, so the XML is parsed only once per
			// id.
			IList<IXmlSerializable> configurations = new List<IXmlSerializable>(GetExtension(extensionId).BuildConfigurationsFromXml<TConfiguration>().Cast<IXmlSerializable>());
			Configurations.Add(extensionId, configurations);

			return configurations.Cast<TConfiguration>();
		}


		public IEnumerable<TConfiguration> GetExtensionConfigurations<TConfiguration>() where TConfiguration : IXmlSerializable, new() {

			// Concatenates the configurations of each extension in key order, parsing those not
			// yet cached.
			IList<TConfiguration> instances = new List<TConfiguration>();

			foreach (string extensionId in Extensions.Keys) {
				instances.AddRange(GetExtensionConfigurations<TConfiguration>(extensionId));
			}

			return instances;
		}

		#endregion Properties
	}
}
