using System;
using Ixvivex.Core.Runtime.Common;

namespace Ixvivex.Core.Runtime.Internal {

    /// <summary>
    /// This application launchable is intended to be attached to
    /// a headless service launch environment. It simply launches the services
    /// and then quits and returns exit code 0.
    /// </summary>
    [Extension("ixvivex.core.runtime.serviceLauncher", "ixvivex.core.runtime.internal", "ixvivex.core.runtime.applications", typeof(ServiceLauncher), Name="Service Launcher", Description="Application launchable that simply launches the services and then quits and returns exit code 0.")]
    internal sealed class ServiceLauncher : IApplicationLaunchable, IServiceLaunchable {
		/// <summary>
		/// Matches the Name given in the Extension attribute.
		/// </summary>
		public const string OriginalName = "Service Launcher";
		
		private readonly IoC.IContainer m_Container;
        public ServiceLauncher(IoC.IContainer container) {
            m_Container = container;
        }

	    public IoC.IContainer Container {
			get{ return m_Container; }
		}

		#region Implementation of IApplicationLaunchable

        /// <summary>
        /// Raises Initialized synchronously and returns exit code 0 right after; no work is
        /// awaited.
        /// </summary>
        public int Launch() {
            if (Initialized != null) {
				Initialized(this, new InitializedEventArgs());
			}
		
			return 0;
		}

        public void Restart() {
			// A headless launch has no restart path, so callers must not call Restart on this
			// launcher.
			throw new NotSupportedException("Restart is not supported.");
		}

        public event EventHandler<InitializedEventArgs> Initialized;
	    #endregion

         #region Implementation of Origin

        public T Resolve<T>() {
            return m_Container.Resolve<T>();
        }
        #endregion
    }

}
