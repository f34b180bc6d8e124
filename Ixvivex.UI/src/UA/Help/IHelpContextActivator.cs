using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using System;
using System.Collections.Generic;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// HelpContextActivator interface.
    /// </summary>
    public interface IHelpContextActivator : IDisposable, IConfigurable<HelpContextActivatorConfigurationData>
    {
        /// <summary>
        /// Activates help context using defaults.
        /// </summary>
        void Activate();

        /// <summary>
        /// Activates help context using parameters for configuration.
        /// </summary>
        /// <param name="parameters">Configuration parameters.</param>
        void Activate(IEnumerable<IParameter> parameters);

        /// <summary>
        /// Determines whether this activator can activate help context using given parameters.
        /// </summary>
        /// <param name="parameters">Configuration parameters.</param>
        /// <returns>True if it can activate, false otherwise.</returns>
        bool CanActivate(IEnumerable<IParameter> parameters);

        /// <summary>
        /// Help context activated event handler.
        /// </summary>
        event EventHandler<ActivateEventArgs> Activated;
    }
}
