/*
 * Returns the help references attached to a given UI object.
 */
using System.Collections.Generic;

namespace Ixvivex.UI.UA.Help
{
    public interface IHelpReferenceProvider
    {
        IEnumerable<HelpReference> GetHelpReferences(object uiObject);
    }
}
