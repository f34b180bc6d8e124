using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.DragDrop {
    /// <summary>
    /// Marks a type which provides one ore more drop handlers.
    /// </summary>
    [
        System.AttributeUsage( System.AttributeTargets.Assembly 
                               | System.AttributeTargets.Class 
                               | System.AttributeTargets.Interface, 
                               AllowMultiple = true, Inherited = false 
        )
    ]
    public class DropHandlerAttribute : ExtensionAttribute {
        /// <summary>
        /// Initializes a new instance of the <see cref="DropHandlerAttribute"/> class.
        /// </summary>
        /// <param name="id">The unique id of the drop handler.</param>
        /// <param name="bundleId">The id of the bundle which contains the drop handler.</param>
        /// <param name="implementation">The type which provides the drop handler.</param>
        public DropHandlerAttribute(string id, string bundleId, System.Type implementation)
            : base(id, bundleId, "ixvivex.ui.dragDrop.dropHandlers", implementation) { }
    }
}
