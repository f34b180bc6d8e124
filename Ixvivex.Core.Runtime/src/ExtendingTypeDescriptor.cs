/*
 * Builds a type's property list by gathering properties from every interface the type implements
 * and from the wrapped parent descriptor. These pass through a merge strategy, and then the
 * properties registered for the type in an IExtendingPropertyService are appended. The unfiltered
 * result is stored in a per-type dictionary shared with the provider, and later unfiltered calls
 * return that entry. The service and the logger are resolved lazily from ServiceRegistry.Instance.
 * Without the service, no extending properties are added and only debug messages are written. On
 * every GetProperties call, an instance implementing IPropertyExtendable is also passed to the
 * service to receive extending property values.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime {

	[Experimental("Implementation still needs improvements.")]
	public class ExtendingTypeDescriptor : CustomTypeDescriptor {

		#region Fields

		private readonly Type m_ObjectType;
		private readonly object m_ObjectInstance;
		private readonly IPropertyDescriptorMergeStrategy m_MergeStrategy;
		/// <summary>
		/// Shared with the provider and its other descriptors; the key is ObjectType, not the type
		/// passed in.
		/// </summary>
		private readonly IDictionary<Type, PropertyDescriptorCollection> m_Cache;

		private IExtendingPropertyService m_ExtendingPropertyService;
		private ILog m_Log;

		#endregion Fields

		#region Properties

		protected Type ObjectType {
			get { return m_ObjectType; }
		}

		protected object ObjectInstance {
			get { return m_ObjectInstance; }
		}

		private IDictionary<Type, PropertyDescriptorCollection> Cache {
			get { return m_Cache; }
		}

		/// <summary>
		/// Resolution is retried on every access until it succeeds, and after that the found
		/// service is kept. If ServiceRegistry.Instance is null, null is returned and nothing is
		/// logged.
		/// </summary>
		protected IExtendingPropertyService ExtendingPropertyService {
			get {
				if (m_ExtendingPropertyService == null) {
					if (ServiceRegistry.Instance != null) {
						if (ServiceRegistry.Instance.TryGetService(out m_ExtendingPropertyService)) {
							if (Log.IsDebugEnabled) {
								Log.DebugFormat(CultureInfo.InvariantCulture, "Successfully resolved {0}.", typeof(IExtendingPropertyService).Name);
							}
						} else {
							if (Log.IsDebugEnabled) {
								Log.DebugFormat(CultureInfo.InvariantCulture, "Unable to resolve {0}.", typeof(IExtendingPropertyService).Name);
							}
						}
					}
				}
				return m_ExtendingPropertyService;
			}
		}
		
		#endregion Properties

		#region Constructor

		public ExtendingTypeDescriptor(Type type, object instance, ICustomTypeDescriptor descriptor, IDictionary<Type, PropertyDescriptorCollection> cache, IPropertyDescriptorMergeStrategy mergeStrategy) : base(descriptor) {

			// An instance implementing IProvideType replaces the requested type with its
			// ProvidedType, so both the cache key and the property lookup use that type.
			var hasObjectType = instance as IProvideType;
			m_ObjectType = hasObjectType != null ? hasObjectType.ProvidedType : type;
			m_ObjectInstance = instance;
			m_Cache = cache;
			m_MergeStrategy = mergeStrategy;
		}

		#endregion Constructor

		#region Base Overrides

		public override PropertyDescriptorCollection GetProperties() {
			// An empty filter, so this result is the one held in the cache.
			return GetProperties(new Attribute[] { });
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
			
			// The cache is keyed by type only, so it holds the unfiltered set. Filtered calls are
			// computed each time and leave the cache entry as it was.
			if (attributes != null && attributes.Length > 0) {
				// DoGetProperties always writes its result into the cache. For a filtered call,
				// the earlier entry is saved here and then restored, or removed if there was none.
				PropertyDescriptorCollection cached;
				var hadCached = Cache.TryGetValue(ObjectType, out cached);
				var filtered = DoGetProperties(attributes);
				if (hadCached) {
					Cache[ObjectType] = cached;
				} else {
					Cache.Remove(ObjectType);
				}
				return filtered;
			}
			// A first unfiltered call, with attributes null or empty, builds the set and stores it
			// through DoGetProperties.
			if (!Cache.ContainsKey(ObjectType)) {
				return DoGetProperties(attributes);
			}
			// The cached path still pushes extending values into this instance, because the cached
			// set may have been built for another instance of the type.
			AttemptToAddExtendingPropertiesForInstance(ObjectInstance);
			return Cache[ObjectType];
		}	

		#endregion

		#region Protected/Virtual Methods

		/// <summary>Virtual for customizing the merging descriptors order from base class and this class.</summary>
		protected virtual PropertyDescriptorCollection DoGetProperties(Attribute[] attributes) {

			// Interface properties are added first and the base descriptor's after. Add does not
			// drop duplicate names, so the merge strategy receives them in that order, repeats
			// included.
			var descriptors = new PropertyDescriptorCollection(null);

			// Copy descriptors from interfaces that type supports.
			foreach (var interfaceType in ObjectType.GetInterfaces()) {
				// Goes through TypeDescriptor, so any provider registered for the interface type
				// takes part.
				var interfaceProps = TypeDescriptor.GetProperties(interfaceType, attributes);

				for (int i = 0; i < interfaceProps.Count; i++) {
					descriptors.Add(interfaceProps[i]);
				}
			}

			// Copy descriptors that are already defined in base implementation.
			var baseProps = base.GetProperties(attributes);
			for (int i = 0; i < baseProps.Count; i++) {
				descriptors.Add(baseProps[i]);
			}

			// Apply merging strategy.
			descriptors = m_MergeStrategy.Merge(descriptors, attributes, ObjectType);

			// From property service, copy type extending properties.
			AddExtendingPropertiesForType(ObjectType, descriptors);

			// Set extending properties values (only if object is of type IPropertyExtendable).
			AttemptToAddExtendingPropertiesForInstance(ObjectInstance);

			// Overwrites the entry for ObjectType even when attributes filtered the set.
			// GetProperties(Attribute[]) puts the earlier entry back for filtered calls.
			UpdatePropertyDescriptorCache(descriptors);

			return descriptors;
		}

		/// <summary>Adds extending properties from service.</summary>
		protected virtual void AddExtendingPropertiesForType(Type type, PropertyDescriptorCollection descriptors) {

			if (ExtendingPropertyService != null) {
				if (Log.IsDebugEnabled) {
					Log.Debug("Adding extending properties...");
				}

				IExtendingProperty[] specificExtendingProperties;
				// Extending properties are appended after the merge, so the merge strategy never
				// sees them.
				if (ExtendingPropertyService.TryGetExtendingProperties(type, out specificExtendingProperties)) {
					for (int i = 0; i < specificExtendingProperties.Length; i++) {
						descriptors.Add(new ExtendingPropertyDescriptor(specificExtendingProperties[i]));
					}
				}
			} else {
				if (Log.IsDebugEnabled) {
					Log.Debug("IExtendingPropertyService dependency could not be resolved. Can't get any extending properties.");
				}
			}
		}

		protected virtual void AttemptToAddExtendingPropertiesForInstance(object instance) {
			if (ExtendingPropertyService != null) {
				// A null instance, or one not implementing IPropertyExtendable, makes the as-cast
				// null, and nothing is added.
				var objectExtendable = instance as IPropertyExtendable;
				if (objectExtendable != null) {
					ExtendingPropertyService.AddExtendingPropertiesValues(objectExtendable);
				}
			} else {
				if (Log.IsDebugEnabled) {
					Log.Debug("IExtendingPropertyService dependency could not be resolved. Can't add any extending properties.");
				}
			}
		}

		protected virtual void UpdatePropertyDescriptorCache(PropertyDescriptorCollection descriptors) {
			Cache[ObjectType] = descriptors;
		}

		#endregion Protected/Virtual Methods

		#region Private Helpfer Properties

		protected ILog Log {
			get {
				// While only a NullLog is held, the provider lookup is repeated, so a log provider
				// registered later is still picked up. The NullLog fallback means callers never
				// get a null Log.
				if (m_Log == null || m_Log is NullLog) {
					ILogProvider logProvider;
					if (ServiceRegistry.Instance != null && ServiceRegistry.Instance.TryGetService(out logProvider)) {
						m_Log = logProvider.GetLogger(GetType());
					} else {
						m_Log = new NullLog();
					}
				}
				return m_Log;
			}
		}
		#endregion Private Helper Properties

	}
}
