/*
 * Application contract for the Applications extension point: Launch returns an int and is marked
 * Stable, while Restart and the Initialized event are Experimental.
 */
using System;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review.")]
    [ExtensionContract(Constants.Points.Applications)]
    public interface IApplicationLaunchable
    {
        [Stable]
        int Launch();

        [Experimental]
        void Restart();

        [Experimental]
        event EventHandler<InitializedEventArgs> Initialized;
    }
}
