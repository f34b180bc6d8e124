namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// Finds editors for a net or the one with focus; each Try method reports success and leaves
    /// the editor in its out parameter.
    /// </summary>
    public interface IGraphNetEditorRegistry
    {
        /// <summary>
        /// Tries to get the active (<see cref="IGraphNetEditor.GraphicalController.GraphNet"/> == logical net).
        /// </summary>
        /// <param name="net">The net.</param>
        /// <param name="partTypeId">The part type id.</param>
        /// <param name="editor">The editor.</param>
        /// <returns> true if succeeded
        /// The out parameter "editor" can have the following values depending
        /// on the results:
        ///  * if editors are failing to open for any reason: null
        ///  * if there is 1 appropriate editor: IGraphNetEditor for that one
        ///  * if there are more appropriate editors : IGraphNetEditor of one of
        ///     them chosen in an implementation-specific way.
        /// </returns>
        bool TryGetActiveEditor(object net, string partTypeId, bool doFocus, out IGraphNetEditor editor);

        /// <summary>
        /// Looks up by context id and returns the editor only when it is of type T.
        /// </summary>
        bool TryGetActiveEditorFromContext<T>(string contextId, out T editor) where T : IGraphNetEditor;

        bool TryGetFocusedEditor(out IGraphNetEditor editor);

        /// <summary>
        /// Succeeds only when the focused editor is of type T.
        /// </summary>
        bool TryGetFocusedEditor<T>(out T editor) where T : IGraphNetEditor;
    }
}
