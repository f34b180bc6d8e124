/*
 * Adapter manager that fills itself from configuration when constructed: each entry read under the
 * adapter extension point yields a transient factory, registered under the adaptable type the
 * entry names.
 */
using System;

namespace Ixvivex.Core.Runtime.Internal.Adaptation
{
    [Component(typeof(IAdapterRegistry), typeof(AdapterRegistry), "ixvivex.core.runtime.adapterRegistry", "ixvivex.core.runtime.internal")]
    internal sealed class AdapterRegistry : AdapterManager, IAdapterRegistry
    {
        public AdapterRegistry(IExtensionRegistry extensionRegistry, IObjectBuilderService objectBuilderService)
        {
            m_ObjectBuilderService = objectBuilderService;
            m_ExtensionRegistry = extensionRegistry;

            // Runs last, since it needs both services assigned above.
            FetchFactories();
        }

        private void FetchFactories()
        {
            var supplier = new ConfigurationSupplier<AdapterConfiguration>(m_ExtensionRegistry);
            var configurations = supplier.Fetch("ixvivex.core.runtime.adapter");

            foreach (var descriptor in configurations)
            {
                var factory = m_ObjectBuilderService.BuildTransient<IAdapterFactory>(descriptor.Value.Class);
                var type = typeof (AdapterManager);

                Type adaptableType;
                // If the adaptable type name does not resolve, the factory already built is left
                // unregistered.
                if (m_ObjectBuilderService.TryResolveType(descriptor.Value.AdaptableType, out adaptableType))
                {
                    // RegisterAdapters is generic, so reflection supplies the type resolved at run
                    // time.
                    type.GetMethod("RegisterAdapters").MakeGenericMethod(adaptableType).Invoke(this, new object[] {factory});
                }
            }
        }


        private readonly IObjectBuilderService m_ObjectBuilderService;
        private readonly IExtensionRegistry m_ExtensionRegistry;
    }
}
