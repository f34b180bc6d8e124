/*
 * Central help registry: activates help by context type with parameters, and registers or
 * unregisters help references, help contexts and help displays.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.UA.Help.Contexts;
using System.Collections.Generic;

namespace Ixvivex.UI.UA.Help
{
    [Experimental]
    public interface IHelpManager
    {
        void Activate(string helpContextType, IEnumerable<IParameter> parameters);

        void RegisterReference(object referenceOwner, HelpReference reference);

        void UnregisterReference(object referenceOwner);

        /// <summary>
        /// Returns an IHelpContext for the given owner, id and type; contexts are later released
        /// per owner through UnregisterHelpContexts.
        /// </summary>
        IHelpContext ConfigureHelpContext(object contextOwner, string helpContextId, string helpContextType);

        void UnregisterHelpContexts(object contextOwner);

        void RegisterHelpDisplay(RegisterHelpDisplayRequest displayRequest);

        void UnregisterHelpDisplay(string helpDisplayId);
    }
}
