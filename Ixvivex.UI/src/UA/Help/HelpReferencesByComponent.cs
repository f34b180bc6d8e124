using System.Collections.Generic;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Delegate that returns help references keyed by their UI component objects.
    /// </summary>
    public delegate IDictionary<object, HelpReference> HelpReferencesByComponent();
}
