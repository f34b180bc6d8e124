using System;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Represents a workbench part. This part could be an <see cref="Ixvivex.UI.Workbench.IEditorPart">editor</see>
    /// part or a Workbench part that is represented in the user interface
    /// as a view part <see cref="IViewPart"/>. 
    /// 
    /// The IWorkbenchPart is available prior to having its UI object
    /// loaded from extension. Thus, special arrangements are necessary
    /// to make sure IWorkbenchPart's are sharing their UI objects --
    /// something that is done in WinFormsWorkbench
    /// </summary>
    public interface IWorkbenchPart : IRuntimePart, IDisposable
    {
        /// <summary>
        /// Each IWorkbenchPart object has a type id that
        /// identifies its type. Two IWorkbenchPart objects
        /// having TypeId as the same value are of the same type.
        /// 
        /// This is particularly important in views, as views
        /// may have more than one instance - while sharing
        /// the same type.
        /// 
        /// This is a convenience property - must return a non 
        /// null value or an empty string (if its value is not 
        /// set).
        /// </summary>
        string TypeId { get; }

        /// <summary>
        /// Name of the part. This can be a human readable
        /// name that can be shown to the user.
        /// </summary>
        string Name { get; set; }
		
        /// <summary>
        /// There are various states a workbench part can 
        /// indicate. Each part has a default state. The
        /// default state for editor parts is <see cref="WorkbenchPartState.Lazy"/>
        /// and the default state for views is <see cref="WorkbenchPartState.Hidden"/>.
        /// 
        /// Each part could have its own state. WorkbenchParts have the
        /// ability to call custom methods when their states are changing.
        /// </summary>
        WorkbenchPartState State { get; }
		
        /// <summary>
        /// Raised when the workbench state of the part is
        /// changing.
        /// </summary>
        event EventHandler<WorkbenchPartStateChangedEventArgs> StateChanged;

        /// <summary>
        /// The workbench implementation can preset some
        /// workbench layout related values - which can
        /// be read through this IWorkbenchPartLayout property.
        /// 
        /// Only if a layout is need, a specific layout object
        /// is initialized. By default this is an empty reference.
        /// </summary>
        IWorkbenchPartLayout Layout { get; }

        /// <summary>
        /// If part is shown or hidden. Hiding a part does change
        /// its state to the appropriate WorkbenchPartState.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Closes the active part.
        /// </summary>
        void Close();
        
        /// <summary>
        /// Each part must provide a UI control for displaying purposes.
        /// </summary>
        Control Widget { get; }

        /// <summary>
        /// Raised when the widget was created. <see cref="WidgetCreatedEventArgs"/>.
        /// </summary>
        event EventHandler<WidgetCreatedEventArgs> WidgetCreated;
    }
}
