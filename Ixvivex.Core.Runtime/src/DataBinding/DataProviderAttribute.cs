/*
 * Marks an assembly, interface or class as supplying a data-provider implementation. It is
 * registered under the "ixvivex.core.runtime.dataBindings.dataProviders" extension point with the
 * given id, bundle id and implementation type, and it may be applied several times to one target.
 */
using System;

using Ixvivex.Core.Runtime.Common;
using Ixvivex.Core.Runtime.Xml.Serialization;

namespace Ixvivex.Core.Runtime.DataBinding
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class DataProviderAttribute : ExtensionAttribute
    {
        public DataProviderAttribute(string id, string bundleId, Type implementation)
            : base(id, bundleId, "ixvivex.core.runtime.dataBindings.dataProviders", implementation)
        {
        }
    }
}
