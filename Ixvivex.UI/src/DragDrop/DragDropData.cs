using System.Collections.Generic;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.DragDrop {
    /// <summary>
    /// Represents dragged data for a drag and drop operation. Is always stored inside a <see cref="DragDropOperation"/> before the operation is performed by a <see cref="DropTarget"/>.
    /// </summary>
    public class DragDropData {
        /// <summary>
        /// Gets or sets the dragged data.
        /// </summary>
        /// <value>The dragged data.</value>
        public IEnumerable<object> Data { get; set; }


        /// <summary>
        /// Gets or sets the source specifying where this drag and drop operation is coming from - mainly a widget instance.
        /// </summary>
        /// <value>The source where this drag and is coming from.</value>
        public DragSource Source { get; set; }

        /// <summary>
        /// Readonly and created eagerly, so Parameters is never null; callers add to the returned
        /// collection instead of replacing it.
        /// </summary>
        private readonly IList<IParameter> m_Parameters = new List<IParameter>();

        /// <summary>
        /// Gets all parameters attached to this drag and drop request.
        /// </summary>
        /// <value>The parameters of this data.</value>
        public ICollection<IParameter> Parameters {
            get { return m_Parameters; }
        }
    }
}
