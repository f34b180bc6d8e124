/*
 * Maps adaptable types to registered adapter factories and converts objects to requested target
 * types through them. Adapt looks up the factory list for the instance's type, takes the first
 * factory that lists the exact target type, and lets it convert. The Try and Can variants wrap
 * Adapt and turn any failure into false, and the non-generic TryAdapt reaches the generic one
 * through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Internal.Adaptation
{


	/// <summary>
	/// Simple implementation of the platform adapter manager.
	/// </summary>
	internal class AdapterManager : IAdapterManager
	{

		public T Adapt<T>(object adaptable)
        {
			IAdapterFactory factory;
			// Only the first matching factory is tried; if its TryAdapt fails, a later factory for
			// the same pair is not consulted and the call throws below.
			if (!TryGetFactoryForAdaptableType<T>(adaptable.GetInstanceType(), out factory))
				throw new PlatformRuntimeException($"No adapter available for instance '{adaptable}', type '{adaptable?.GetType().FullName ?? "<instance is unassigned>"}'.");

		    T adapted;
		    if (factory.TryAdapt(adaptable, out adapted))
		    {
		        return adapted;
		    }

		    throw new PlatformRuntimeException($"No adapter available for instance '{adaptable}', type '{adaptable?.GetType().FullName ?? "<instance is unassigned>"}'.");
		}

        public bool TryAdapt<T>(object adaptable, out T adapted)
		{
		    // Null is rejected with an exception rather than reported as false, while any
		    // exception from Adapt, including a missing factory, becomes false.
		    if (adaptable == null)
		        throw new ArgumentNullException(nameof(adaptable));

			try
			{
				adapted = Adapt<T>(adaptable);
			}
			catch (Exception)
			{
                adapted = default(T);
			    return false;
			}

			return true;
		}

        public bool TryAdapt(Type targetType, object instance, out object adapted)
        {
            // Resolves the generic TryAdapt by name, closes it over targetType, and copies the out
            // value back from the argument array after the call.
            var method = typeof(AdapterManager).GetMethods()
                .First(m => m.Name == "TryAdapt" && m.IsGenericMethodDefinition)
                .MakeGenericMethod(targetType);
            adapted = null;
            var param = new[] { instance, adapted };
            var result = (bool) method.Invoke(this, param);
            adapted = param[1];
            return result;
        }

        public bool CanAdapt<TTarget>(object adaptable)
		{
			if (adaptable == null)
				throw new ArgumentNullException(nameof(adaptable));

			TTarget target;
			// Runs a full adaptation and discards the result.
			return TryAdapt(adaptable, out target);
		}

		private bool TryGetFactoryForAdaptableType<T>(Type adaptableType, out IAdapterFactory factory)
		{
			List<IAdapterFactory> factoryList;
			if (m_RegisteredFactoriesByAdaptableType.TryGetValue(adaptableType, out factoryList))
			{
				foreach (IAdapterFactory currentFactory in factoryList)
				{
					foreach (Type supportedAdapterType in currentFactory.GetAdapterTypes())
					{
						// Exact type equality: a factory offering a derived or implementing type
						// does not match a request for a base type or interface.
						if (supportedAdapterType == typeof(T))
						{
							factory = currentFactory;
							return true;
						}
					}
				}
			}

			factory = null;
			return false;
		}

		public void RegisterAdapters<T>(IAdapterFactory factory)
		{
		    var adaptableType = typeof(T);

            List<IAdapterFactory> factoryList;
			if (!m_RegisteredFactoriesByAdaptableType.TryGetValue(adaptableType, out factoryList))
			{
				factoryList = new List<IAdapterFactory>();
				m_RegisteredFactoriesByAdaptableType.Add(adaptableType, factoryList);
			}

			// A factory registered twice for the same adaptable type is kept once, though it can
			// still sit under several types.
			if (!factoryList.Contains(factory))
			{
				factoryList.Add(factory);
			}
		}

		public void UnregisterAdapters(IAdapterFactory factory)
		{
		    // Removes the factory under every adaptable type; emptied lists stay in the
		    // dictionary.
		    foreach (var adapters in m_RegisteredFactoriesByAdaptableType.Values) adapters.Remove(factory);
		}

		public void UnregisterAdapters<TExtensible>(IAdapterFactory factory)
		{
			List<IAdapterFactory> registeredTypes;
			if (m_RegisteredFactoriesByAdaptableType.TryGetValue(typeof(TExtensible), out registeredTypes))
			{
				registeredTypes.Remove(factory);
			}
		}

		private readonly Dictionary<Type, List<IAdapterFactory>> m_RegisteredFactoriesByAdaptableType = new Dictionary<Type, List<IAdapterFactory>>();
	}
}
