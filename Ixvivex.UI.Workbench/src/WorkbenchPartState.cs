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
        Error,

        /// <summary>Other name of <see cref="Creating"/>.</summary>
        Constructing = Creating,

        /// <summary>Other name of <see cref="Created"/>.</summary>
        Constructed = Created,

        /// <summary>Other name of <see cref="Created"/>: the part's widget is there to be shown.</summary>
        Activated = Created,

        /// <summary>Other name of <see cref="Recovered"/>: the part is shown again.</summary>
        Active = Recovered,

        /// <summary>Other name of <see cref="Hidden"/>.</summary>
        Deactivated = Hidden,

        /// <summary>Other name of <see cref="Closing"/>.</summary>
        Inactive = Closing,

        /// <summary>A toolbar part waits for its tool strip.</summary>
        Initializing = Error + 1,

        /// <summary>A toolbar part's tool strip is being assigned.</summary>
        ResourceLoading,

        /// <summary>A toolbar part's tool strip is assigned.</summary>
        Started,

        /// <summary>A part listener was added to the part.</summary>
        Assigned,

        /// <summary>The part is minimized.</summary>
        Minimized,

        /// <summary>The part is maximized.</summary>
        Maximized,

        /// <summary>The part is collapsed.</summary>
        Collapsed,

        /// <summary>The part is flown out.</summary>
        FlyOut,

        /// <summary>The part is dormant.</summary>
        Dormant
    }

}
