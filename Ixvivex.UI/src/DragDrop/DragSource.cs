namespace Ixvivex.UI.DragDrop {
    /// <summary>
    /// The source of the drag and drop operation which specifies where the drag and drop operation is coming from.
    /// Usually, this is the widget of the element where the drag was initiated. It is added to the <see cref="DragDropData"/> by the <see cref="DragDropHandler"/>.
    /// </summary>
    public class DragSource {
        /// <summary>
        /// Gets or sets the widget from which the drag and drop operation was coming.
        /// Be careful when creating <see cref="DropTarget"/>s to always check the types because you cannot make any assumptions about what will be assigned.
        /// </summary>
        /// <value>The widget from which the drag and drop operation was coming.</value>
        public object Widget { get; set; }
    }
}
