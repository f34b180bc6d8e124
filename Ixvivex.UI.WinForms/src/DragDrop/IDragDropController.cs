using Ixvivex.UI.DragDrop;
using System;
using System.Windows.Forms;

namespace Ixvivex.UI.WinForms.DragDrop
{
    /// <summary>
    /// Defines a controller dealing with drag and drop for winforms
    /// </summary>
    /// <remarks>
    /// Implementing components only need to accept the data types they can handle.
    /// In the presence of inheritance, you may wish to add a more general component with lower priority to deal with 
    /// some data that a more more specialized component might not be able to deal with.
    /// </remarks>
    public interface IDragDropController
    {
        /// <summary>
        /// Determines if the drag event contains drag dropped data
        /// </summary>
        bool ContainsDragDropData(DragEventArgs e);

        /// <summary>
        /// Gets the <see cref="DragDropData"/>
        /// </summary>
        DragDropData GetDragDropData(DragEventArgs e);

        /// <summary>
        /// Returns if the drag evant contains a known drag drop data
        /// </summary>
        bool TryGetDragDropData(DragEventArgs e, out DragDropData data);

        /// <summary>
        /// Gets a value if the drag event contains a drag dtata object ot a certain type
        /// </summary>
        bool ContainsDataObject<T>(DragEventArgs e);

        /// <summary>
        /// Gets a drag data object of a certain type. Returns True, if tje data object is included in the DragEvent
        /// </summary>
        bool TryGetDataObject<T>(DragEventArgs e, out T dataObject);

        /// <summary>
        /// Gets a drag data object of a certain type. Returns T if the drag data contains the data object.
        /// </summary>
        T GetDataObject<T>(DragEventArgs e);

        /// <summary>
        /// Converts <see cref="DragDropEffects"/> to <see cref="DragDropOperations"/>.
        /// </summary>
        DragDropOperations ConvertFromDragDropEffects(DragDropEffects effects);


        /// <summary>
        /// Converts <see cref="DragDropOperations"/> to <see cref="DragDropEffects"/>.
        /// </summary>
        DragDropEffects ConvertToDragDropEffects(DragDropOperations operations);

        /// <summary>
        /// Creates a <see cref="DragDropOperation"/> from drag event arguments.
        /// </summary>
        /// <remarks>
        /// Decides the correct <see cref="DragDropOperation"/> from the possible <see cref="DragDropOperations"/> and the <see cref="DragDropEffects"/>
        /// </remarks>
        DragDropOperation BuildDragDropOperationFromAllowedEffects(DragEventArgs dragEventArgs, object widget);

        /// <summary>
        /// Creates a <see cref="DragDropOperation"/> from drag event arguments.
        /// </summary>
        /// <remarks>
        /// Only the actual <see cref="DragDropEffects"/> effect are converted to a <see cref="DragDropOperation"/>
        /// </remarks>
        DragDropOperation BuildDragDropOperationFromEffect(DragEventArgs dragEventArgs, object widget);

        /// <summary>
        /// Sets the drag drop effect according to a target widget and the drag drop data in the drag event arguments
        /// </summary>
        void SetDragDropEffect(object target, object widget, DragEventArgs dragEventArgs);

        /// <summary>
        /// Performs a drop operation for target, widget through the drag drop data in the DragEventArgs.
        /// </summary>
        void PerformDrop(object target, object widget, DragEventArgs dragEventArgs);

        /// <summary>
        /// Performs the drag drop auto scroll for the control working with the event arguments for the specified <paramref name="control"/>. 
        /// Considers the scroll direction and the count of lines expected on scrolling.
        /// </summary>
        void PerformDragDropAutoScroll(Control control, DragEventArgs e);

        /// <summary>
        /// Performs the drag drop auto scroll for the control working with the event arguments for the specified <paramref name="control"/>. 
        /// Considers the scroll direction and the count of lines expected on scrolling. 
        /// The <paramref name="dragDropAutoScrollHandler"/> allows for customizing the drag drop auto scroll behavior.
        /// Conditions are given as arguments to the calling scroll method.
        /// </summary>
        void PerformDragDropAutoScroll(Control control, DragEventArgs e, Action<Control, DragEventArgs,  int> dragDropAutoScrollHandler);
    }
}
