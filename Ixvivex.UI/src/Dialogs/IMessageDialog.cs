using System;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for a message dialog: a message box whose buttons, selected button and
    /// "do not show again" option can be configured. It is disposed after use.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IMessageDialog : IMessageBoxDialog, IConfigurableDialog, IDisposable
    {
    }
}
