/*
 * Adapts objects to T directly, through TryAdapt's bool and out value, or only checks with
 * CanAdapt; GetAdapterTypes lists types.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime
{
    public interface IAdapterFactory
    {
        T Adapt<T>(object adaptable);

        bool TryAdapt<T>(object adaptable, out T adapted);

        bool CanAdapt<T>(object adaptable);

        IEnumerable<Type> GetAdapterTypes();
    }
}
