using System;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Represents the state a <see cref="IWorkbenchPart">WorkbenchPart</see>.
    /// can have.
    /// </summary>
    public enum WorkbenchPartState
    {

        /// <summary>
        /// This state is initially set when creating a new part, which was
        /// not defined through <see cref="WorkbenchPartLaunchAttribute"/>.
        /// </summary>
        Unspecified,

        /// <summary>
        /// This state indicates that a <see cref="IEditorPart"/> was created through
        /// the workbench, but the GUI of this editor part was not created.
        /// </summary>
        Lazy,

        /// <summary>
        /// Indicates that the UI object (<see cref="IWorkbenchPart.Widget"/>) is
        /// being created.
        /// </summary>
        Creating,

        /// <summary>
        /// Indicates that the UI object (<see cref="IWorkbenchPart.Widget"/>) has
        /// been born.
        /// </summary>
        Created,

        /// <summary>
        /// Indicates that a <see cref="IViewPart"/> is being hidden by
        /// a call to  <see cref="IWorkbenchPartLaunchService.Hide(String)"/>.
        /// </summary>
        Hiding,

        /// <summary>
        /// Indicates that a <see cref="IViewPart"/> has been hidden by
        /// a call to <see cref="IWorkbenchPartLaunchService.Hide(String)"/>.
        /// </summary>
        Hidden,

        /// <summary>
        /// Recovering a view part means that the view is somehow reincarnated
        /// (witchcraft) but its UI was already alive once...
        /// </summary>
        Recovering,

        /// <summary>
        /// Once a view has been successfully recovered, a recovered state
        /// is set.
        /// </summary>
        Recovered,

        /// <summary>
        /// State indicating that the part is being closed.
        /// </summary>
        Closing,

        /// <summary>
        /// State indiciating that the part was closed.
        /// </summary>
        Closed,

        /// <summary>
        /// State indicating that the part is being disposed. This
        /// is usually used by the workbench implementation.
        /// </summary>
        Disposing,

        /// <summary>
        /// State indicating that the part was disposed. This
        /// is usually used by the workbench implementation.
        /// </summary>
        Disposed,

        /// <summary>
        /// If the creation of a part failed or some other error occured
        /// this state is set.
        /// </summary>
        Error
    }

}
