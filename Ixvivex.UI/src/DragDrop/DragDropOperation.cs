using System.Collections.Generic;
using System.Drawing;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.DragDrop {
    /// <summary>
    /// The package of one drag and drop operation. Its created when the <see cref="DragDropHandler"/> is initialized to the drag and drop mechanism and passed to the <see cref="DropTarget"/> on the drop.
    /// </summary>
    public class DragDropOperation {
        /// <summary>
        /// Gets or sets the operation applied to the dropped object.
        /// </summary>
        /// <value>The applied drag and drop operation.</value>
        public DragDropOperations Operation { get; set; }

        /// <summary>
        /// Gets or sets the keyboard state for the drag and drop operation on the drop.
        /// Use bitwise comparison to determine whether a key was pressed.
        /// </summary>
        public int KeyState { get; set; }

        /// <summary>
        /// Gets or sets the position of the drop.
        /// </summary>
        /// <value>The position of the drop.</value>
        public Point Position { get; set; }

        /// <summary>
        /// Eagerly created and readonly, so Parameters never returns null, even though its
        /// documentation says it can be set.
        /// </summary>
        private readonly IList<IParameter> m_Parameters = new List<IParameter>();

        /// <summary>
        /// Gets or sets parameters for this operation which is dependant on the drag source.
        /// </summary>
        /// <value>The parameters for the operation.</value>
        [Experimental]
        public ICollection<IParameter> Parameters {
            get { return m_Parameters; }
        }
    }
}
