/*
 * The platform host. Its three Launch overloads return an int, one taking autoShutdown and one
 * handing back an IApplicationLaunchable through out; Shutdown and IDisposable end it. Events
 * report Initializing, Initialized, Launching, Launched and RuntimeChanged.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    public interface IPlatform : IDisposable
    {
        int Launch();

        int Launch( bool autoShutdown );

        int Launch( out IApplicationLaunchable launchable);

        ILog Log { get; }

        bool IsDisposed { get; }

        IProduct Product { get; }

        void Shutdown();
        
        event EventHandler<PlatformLaunchingEventArgs> Launching;

        event EventHandler<PlatformLaunchedEventArgs> Launched;

        event EventHandler<PlatformInitializedEventArgs> Initialized;

        event EventHandler Initializing;

        event EventHandler<RuntimeChangedEventArgs> RuntimeChanged;
    }
}
