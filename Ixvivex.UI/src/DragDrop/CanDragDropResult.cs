namespace Ixvivex.UI.DragDrop {
    /// <summary>
    /// Result of a <see cref="DragDropHandler"/> check if drag and drop of the <see cref="DragDropData"/> is permitted at the <see cref="Position"/> (lies at the bounds / center of the <paramref name="widget"/>) in the <paramref name="widget"/>.
    /// </summary>
    public class CanDragDropResult {
        /// <summary>
        /// The constructor is private, so every instance comes from one of the static factory
        /// methods below.
        /// </summary>
        private CanDragDropResult() {
        }

        /// <summary>
        /// Determines whether the check passed which means if drag and drop can happen, means can the <see cref="DragDropData"/> be dragged from the the <paramref name="widget"/> or dropped to the <paramref name="widget"/> at a specified position.
        /// This can only happen when the <see cref="DragDropData"/> is not empty or the <paramref name="widget"/> is not <c>null</c>.
        /// </summary>
        /// <value><c>true</c> if check has passed; otherwise, <c>false</c>.</value>
        public bool CanDragDrop { get; set; }

        /// <summary>
        /// Gets the drag and drop operation which is supported on a <see cref="DragDropData"/> regarding the position and the move sensitive area inside a <paramref name="widget"/>.
        /// </summary>
        /// <value>The supported operations of a <see cref="DragDropData"/> on a position inside a <paramref name="widget"/>.</value>
        public DragDropOperations SupportedOperations { get; private set; }

        /// <summary>
        /// Gets or sets the justification building the result.
        /// </summary>
        /// <value>The justification building the result.</value>
        /// <remarks>Properly all decisions should have an justification to support the developer determining if their implementation is correct. This for example be important when the dynamic decision has forbidden a drag and drop where the developer thought it is okay.</remarks>
        public string Justification { get; set; }

        /// <summary>
        /// Creates a forbidden check which means that drag and drop of a <see cref="DragDropData"/> on a position in a <paramref name="widget"/> will be denied.
        /// </summary>
        /// <returns>The forbidden check result.</returns>
        /// <remarks>Use this when drag and drop is not supported at all on a position regardless of what is supported.</remarks>
        public static CanDragDropResult CreateAllForbidden() {
            // Both fields are set together so a forbidden result never carries supported
            // operations.
            return new CanDragDropResult { CanDragDrop = false, SupportedOperations = DragDropOperations.None };
        }

        /// <summary>
        /// Creates an allowed check which means that drag and drop of a <see cref="DragDropData"/> can happen for all operations (<see cref="DragDropOperations.All"/>).
        /// </summary>
        /// <returns>The all operations supported allowed result.</returns>
        /// <remarks>Use this when drag and drop is supported for all operations on a position regardless of what is supported.</remarks>
        public static CanDragDropResult CreateAllAllowed() {
            return new CanDragDropResult { CanDragDrop = true, SupportedOperations = DragDropOperations.All };
        }

        /// <summary>
        /// Creates an allowed check which means that drag and drop of a <see cref="DragDropData"/> can happen for all operations specified by the <paramref name="supportedOperations"/>.
        /// </summary>
        /// <param name="supportedOperations">The supported drag and drop operations which is permitted at a position in a widget.</param>
        /// <returns>The allowed result according to the <paramref name="supportedOperations"/>.</returns>
        /// <remarks>Use this when drag and drop is supported for all operations on a position.</remarks>
        public static CanDragDropResult CreateAllowed(DragDropOperations supportedOperations) {
            return new CanDragDropResult { CanDragDrop = true, SupportedOperations = supportedOperations };
        }

        /// <summary>
        /// Creates an forbidden check which means that drag and drop of a <see cref="DragDropData"/> for a <paramref name="supportedOperations"/> will be denied.
        /// </summary>
        /// <returns>The forbidden check result.</returns>
        /// <remarks>Use this when drag and drop is not supported for all operations specified by the <paramref name="supportedOperations"/> on a position.</remarks>
        public static CanDragDropResult CreateForbidden(DragDropOperations supportedOperations) {
            // Unlike CreateAllForbidden, this keeps the given operations so a caller can still see
            // which operations were considered while CanDragDrop stays false.
            return new CanDragDropResult { CanDragDrop = false, SupportedOperations = supportedOperations };
        }

        /// <summary>
        /// Creates an allowed / forbidden check from a specified <paramref name="supportedOperations"/>.
        /// </summary>
        /// <param name="supportedOperations">The supported operation of the drag and drop.</param>
        /// <returns>The result which and operation is supported.</returns>
        public static CanDragDropResult CreateFromOperation(DragDropOperations supportedOperations) {
            // Only DragDropOperations.None denies the drag; any other set of flags, even a single
            // one, yields an allowed result.
            return new CanDragDropResult { CanDragDrop = supportedOperations != DragDropOperations.None, SupportedOperations = supportedOperations };
        }
    }
}
