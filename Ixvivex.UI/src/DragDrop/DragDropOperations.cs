using System;

namespace Ixvivex.UI.DragDrop
{
    /// <summary>
    /// Lists the supported drag and drop operations.
    /// </summary>
    [Flags]
    public enum DragDropOperations
    {
        /// <summary>
        /// Denotes no operation.
        /// </summary>
        None = 0,

        /// <summary>
        /// Denotes copy operation.
        /// </summary>
        Copy = 1  <<  0,

        /// <summary>
        /// Denotes move operation.
        /// </summary>
        Move = 1 << 1,

        /// <summary>
        /// Denotes link operation.
        /// </summary>
        Link = 1 << 2,

        /// <summary>
        /// Denotes scrolling operation.
        /// 
        /// Can be used to initiate a scroll.
        /// </summary>
        Scroll = 1 << 3,

        /// <summary>
        /// Denotes all operations.
        /// </summary>
        All = (1 << 4) - 1,
    }
}
