/*
 * Picks a builder for each object from the builders contributed to the
 * "ixvivex.ui.multiEditableObjectBuilders" extension point, keyed by each builder's SupportedType.
 * An exact type match wins; otherwise the first registered type assignable from the object's type
 * is used. For several objects, the objects are grouped by builder and each builder is called once
 * with its group. The builder table is built on first use and rejects two builders for the same
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using JetBrains.Annotations;

namespace Ixvivex.UI.Internal
{

	[PublicAPI, ExtensionPoint("ixvivex.ui.multiEditableObjectBuilders", "ixvivex.ui.internal"), Component(typeof(IMultiEditableObjectFactory),typeof(MultiEditableObjectFactory),"ixvivex.ui.multiEditableObjectFactory","ixvivex.ui.internal")]
	public class MultiEditableObjectFactory : IMultiEditableObjectFactory
	{
		#region Lazily initialized stuff

		private readonly IExtensionRegistry m_ExtensionRegistry;

		private ExtensionAccessor m_ExtensionAccessor;

		/// <summary>
		/// Null until first access; keys are the builders' SupportedType values.
		/// </summary>
		private Dictionary<Type, IMultiEditableObjectBuilder> m_MultiEditableObjectBuilders;

		#endregion

		#region Constructors

		public MultiEditableObjectFactory(IExtensionRegistry extensionRegistry)
		{
			this.m_ExtensionRegistry = extensionRegistry;
		}

		#endregion

		#region Lazily initialized stuff accesss

		private ExtensionAccessor ExtensionAccessor
		{
			get
			{
				// Created once on first access and reused afterwards.
				return this.m_ExtensionAccessor ?? (this.m_ExtensionAccessor = new ExtensionAccessor(
					"ixvivex.ui.multiEditableObjectBuilders",
					this.m_ExtensionRegistry));
			}
		}

		private IDictionary<Type, IMultiEditableObjectBuilder> MultiEditableObjectBuilders
		{
			get
			{
				if (this.m_MultiEditableObjectBuilders == null)
				{
					this.m_MultiEditableObjectBuilders = new Dictionary<Type, IMultiEditableObjectBuilder>();
					var contributedBuilders = this.ExtensionAccessor.GetExtensionImplementations<IMultiEditableObjectBuilder>();

					foreach (var contributedBuilder in contributedBuilders)
					{
						if (this.m_MultiEditableObjectBuilders.ContainsKey(contributedBuilder.SupportedType))
						{
							// Two builders with the same SupportedType stop the build, and the
							// message names both builder types.
							throw new PlatformConfigurationException(
								String.Format(
									"MultiEditableObjectBuilder for type {0} already registered ({1}). Cannot add {2}.",
									contributedBuilder.SupportedType,
									this.m_MultiEditableObjectBuilders[contributedBuilder.SupportedType].GetType(),
									contributedBuilder.GetType()));
						}
						else
						{
							this.m_MultiEditableObjectBuilders.Add(contributedBuilder.SupportedType, contributedBuilder);
						}
					}
				}
				return this.m_MultiEditableObjectBuilders;
			}
		}

		#endregion

		#region Implementation of IMultiEditableObjectBuilder stuff

		public IMultiEditableObject CreateFor(object o)
		{
			if(o == null)
			{
				throw new ArgumentNullException("o");
			}
			// A single object is passed to the builder as a one-element collection.
			var singleObjectCollection = new[]{o};
			var builder = this.GetBuilderFor(o);
			return builder.CreateFor(singleObjectCollection);
		}

		public IEnumerable<IMultiEditableObject> CreateFor(IEnumerable<object> objects)
		{
			if (objects == null)
			{
				throw new ArgumentNullException("objects");
			}
			// Count enumerates the sequence once here and the loop below enumerates it again; an
			// empty sequence throws ArgumentException.
			if (objects.Count() == 0)
			{
				throw new ArgumentException();
			}

			var result = new List<IMultiEditableObject>();
			// One result per distinct builder, not per object: three strings and two numbers
			// handled by two builders give two results.
			IDictionary<IMultiEditableObjectBuilder, List<object>> builders = new Dictionary<IMultiEditableObjectBuilder, List<object>>();

			foreach (var o in objects)
			{
				var builder = this.GetBuilderFor(o);
				if (!builders.ContainsKey(builder))
				{
					builders.Add(builder, new List<object>());
				}
				builders[builder].Add(o);
			}

			foreach (var kvp in builders)
			{
				result.Add(kvp.Key.CreateFor(kvp.Value));
			}

			return result;
		}

		public bool CanCreateFor(object o)
		{
			if (o == null)
			{
				return false;
			}
			// Same lookup as GetBuilderFor, but a missing builder gives false instead of an
			// exception.
			var typeOfObject = o.GetInstanceType();
			if (this.MultiEditableObjectBuilders.ContainsKey(typeOfObject))
			{
				return true;
			}

			foreach (var kvp in this.MultiEditableObjectBuilders)
			{
				if (kvp.Key.IsAssignableFrom(typeOfObject))
				{
					return true;
				}
			}
			return false;
		}

		private IMultiEditableObjectBuilder GetBuilderFor(object o)
		{
			var typeOfObject = o.GetInstanceType();
			if (this.MultiEditableObjectBuilders.ContainsKey(typeOfObject))
			{
				return this.MultiEditableObjectBuilders[typeOfObject];
			}

			// When several registered types are assignable, the first one in dictionary
			// enumeration order is used.
			foreach (var kvp in this.MultiEditableObjectBuilders)
			{
				if (kvp.Key.IsAssignableFrom(typeOfObject))
				{
					return kvp.Value;
				}
			}

			// Neither an exact nor an assignable type matched.
			throw new PlatformConfigurationException(String.Format("No MultiEditableObjectBuilder for type {0} found.", typeOfObject));
		}

		#endregion

	}
}
