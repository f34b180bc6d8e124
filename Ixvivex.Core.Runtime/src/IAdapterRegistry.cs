/*
 * Adaptation lookup with the target type given as a runtime Type.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    public interface IAdapterRegistry
    {
        bool TryAdapt(Type targetType, object instance, out object adapted);
    }
}
