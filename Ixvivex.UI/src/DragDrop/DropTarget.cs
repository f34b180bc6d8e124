using System.Collections.Generic;

using Ixvivex.Core.Runtime.Parameterization;

using IParameter
    = Ixvivex.Core.Runtime.Parameterization.IParameter;

namespace Ixvivex.UI.DragDrop {
    /// <summary>
    /// Target of the drag and drop mechanism which indicates the target widget and data where the dragged object will be dropped to.
    /// </summary>
    public class DropTarget {

        /// <summary>
        /// Gets or sets the target element where the data will be dropped.
        /// Be careful when creating the <see cref="DropTarget"/>s and always check type because you cannot make any assumptions about what will be assigned here.
        /// </summary>
        /// <value>The target element where the data will be dropped.</value>
        public object Target { get; set; }

        /// <summary>
        /// Gets or sets the target widget where the target element is contained in.
        /// </summary>
        /// <value>The target widget of the dragged element.</value>
        public object Widget { get; set; }


        /// <summary>
        /// Created with the target so callers can add parameters straight away without a null
        /// check; the collection itself is never replaced.
        /// </summary>
        private readonly IList<IParameter> m_Parameters = new List<IParameter>();


        /// <summary>
        /// Gets the parameters which can be assigned for this target.
        /// </summary>
        public ICollection<IParameter> Parameters
        {
            get { return m_Parameters; }
        }
    }
}
