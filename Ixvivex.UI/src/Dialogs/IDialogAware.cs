using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs
{
    /// <summary>
    /// Defines an interface for all dialogs that maybe add additional
    /// functionality to a <see cref="ICustomizableDialog"/>.
    /// 
    /// This aware interface provides means to access the control or widget it adapts.
    /// </summary>
    [Experimental("Needs review and documentation.")]
    public interface IDialogAware
    {
        /// <summary>
        /// Gets the owning dialog.
        /// </summary>
        IDialog OwningDialog { get; }

        /// <summary>
        /// Configures the object with the specified owning dialog.
        /// </summary>
        /// <param name="owningDialog">The owning dialog.</param>
        void Configure(IDialog owningDialog);

        /// <summary>
        /// Gets the control the <see cref="IDialogAware"/> implementation adapts.
        /// </summary>
        object Control { get; }
    }
}
