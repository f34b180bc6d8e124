namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// The start and first-start handlers are separate entry points; the same launch actions
    /// receive both.
    /// </summary>
    public interface IWorkbenchLaunchService
    {
        /// <summary>
        /// This method is called every time the workbench is started
        /// (GUI and kernels are running). It simply delegates all handling
        /// to the field launchActionList.
        /// </summary>
        void HandleExtensionsOnWorkbenchStart();

        /// <summary>
        /// This method is called every time the workbench is started
        /// for the first time (GUI and kernels are running). It simply
        /// delegates all handling to the field launchActionList.
        /// </summary>
        void HandleExtensionsOnFirstWorkbenchStart();
    }
}
