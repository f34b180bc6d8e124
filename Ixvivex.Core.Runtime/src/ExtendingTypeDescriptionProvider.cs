/*
 * Hands the type-descriptor system an ExtendingTypeDescriptor for each request. Each descriptor
 * wraps the one produced by the provider registered for object, and gets this provider's per-type
 * property cache and its merge strategy. The base provider and the strategy are fixed when the
 * provider is built. The cache is created on first access and shared by every descriptor this
 * provider returns.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime {

	[Stable]
	public class ExtendingTypeDescriptionProvider : TypeDescriptionProvider {

		#region Fields

		/// <summary>
		/// Created on first use and shared by every descriptor this provider returns. Entries are
		/// never removed, so a type's unfiltered properties are computed once per provider.
		/// </summary>
		private Dictionary<Type, PropertyDescriptorCollection> m_PropertyDescriptorCache;
		private readonly IPropertyDescriptorMergeStrategy m_MergeStrategy;
		private readonly TypeDescriptionProvider m_BaseProvider;

		#endregion Fields

		#region Properties

		protected IPropertyDescriptorMergeStrategy MergeStrategy {
			get { return m_MergeStrategy; }
		}

		protected TypeDescriptionProvider BaseProvider {
			get { return m_BaseProvider; }
		}

		#endregion Properties

		#region private members

		/// <summary>
		/// Field initializers run before the constructor body, so this strategy already exists when
		/// the constructor calls GetMergeStrategy.
		/// </summary>
		private readonly IPropertyDescriptorMergeStrategy m_PropertyDescriptorMergeStrategy = new PropertyDescriptorMergeStrategy();

		#endregion

		#region Constructor

		public ExtendingTypeDescriptionProvider() {
			// Captured once, so later changes to the provider for object do not affect this
			// instance.
			m_BaseProvider  = TypeDescriptor.GetProvider(typeof(object));
			m_MergeStrategy = GetMergeStrategy();
		}

		private IPropertyDescriptorMergeStrategy GetMergeStrategy() {
			return m_PropertyDescriptorMergeStrategy;
		}

		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// A new descriptor is built for every call. Work persists between calls only through the
		/// shared cache.
		/// </summary>
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) {
			return new ExtendingTypeDescriptor(
				objectType, instance, BaseProvider.GetTypeDescriptor(objectType, instance),
				PropertyDescriptorCache, MergeStrategy);
		}

		#endregion Public Methods

		#region Poperties

		protected Dictionary<Type, PropertyDescriptorCollection> PropertyDescriptorCache {
			get {
				if (m_PropertyDescriptorCache == null) {
					m_PropertyDescriptorCache = new Dictionary<Type, PropertyDescriptorCollection>();
				}
				return m_PropertyDescriptorCache;
			}
		}

		#endregion Properties
	}
}
