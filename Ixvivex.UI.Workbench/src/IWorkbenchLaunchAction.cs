using System;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Actions run in ascending OrderIndex order, for example 10 before 20; equal indices give no
    /// fixed order between them.
    /// </summary>
    public interface IWorkbenchLaunchAction
    {
        /// <summary>
        /// Returns an index which indicates the order in which
        /// items are sorted in the <see cref="WorkbenchLaunchServiceBase"/>,
        /// #launchActionList. Smaller indices come first. Two identical
        /// indices are possible, but not recommended -- in this case
        /// the order of the two items is undefined.
        /// </summary>
        Int32 OrderIndex { get; }

        /// <summary>
        /// Returns a human readable description which describes
        /// the action that is executed by the method <see cref="Execute"/>.
        /// </summary>
        String Description { get; }

        /// <summary>
        /// This method is called on each call of methods
        /// <see cref="IWorkbenchLaunchService.HandleExtensionsOnWorkbenchStart"/>
        /// and <see cref="IWorkbenchLaunchService.HandleExtensionsOnFirstWorkbenchStart"/>.
        /// 
        /// It should determine which type of methods are called:
        /// {Method}OnWorkbenchStart or {Method}OnFirstWorkbenchStart. Then, the method
        /// should determine - if an attribute is used, see
        /// <see cref="WorkbenchLaunchActionAttribute.DelegateMethodOnFirstWorkbenchStart"/>
        /// and <see cref="WorkbenchLaunchActionAttribute.DelegateMethodOnWorkbenchStart"/>
        /// which internal method it calls (or if it should react not upon this event) or simply
        /// call the corresponding 
        /// internal method OnWorkbenchStart or OnFirstWorkbenchStart.
        /// </summary>
        void Execute();
    }
}
