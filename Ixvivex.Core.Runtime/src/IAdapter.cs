/*
 * Contract at the Adapter extension point in the API bundle, exposing AdaptedType, an Adapt call
 * taking the adaptee, and Adapted.
 */
using System;

using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("TODO needs review.")]
    [ExtensionPoint(Constants.Points.Adapter, Constants.Bundles.API)]
    public interface IAdapter
    {
        Type AdaptedType { get; }

        void Adapt(object adaptee);

        object Adapted { get; }
    }
}
