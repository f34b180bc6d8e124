/*
 * Offers generic TryAdapt and CanAdapt plus a TryAdapt overload taking the target Type at runtime.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    public interface IAdapterManager
    {
        bool TryAdapt<T>(object adaptable, out T adapted);

        bool CanAdapt<T>(object adaptable);

        bool TryAdapt(Type targetType, object instance, out object adapted);
    }
}
