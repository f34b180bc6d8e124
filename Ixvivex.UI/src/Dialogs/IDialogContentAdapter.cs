using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Adapts an object (e.g. a plain control) to dialog content, so it can be hosted in a
    /// <see cref="ICustomizableDialog"/>.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IDialogContentAdapter : IAdapter, IDialogAware
    {
    }
}
