/*
 * Declares a single read-only property that exposes a System.Type value.
 */
using System;

namespace Vellalia.Common.Core
{
    public interface IProvideType
    {
        Type ProvidedType { get; }
    }

}
