namespace Ixvivex.UI.Editors
{
    /// <summary>
    /// Used to check whether preloaded editor instances shall be used based on
    /// various contexts (like editing, selecting, ...).
    /// </summary>
    public interface ICachingEditorResolver
    {
        /// <summary>
        /// Preloads all editor instances for a given context.
        /// </summary>
        /// <param name="containerId">The unique identifier of the context to preload the editors for.</param>
        void PreloadEditors(string containerId);

        /// <summary>
        /// Clears all preloaded editor instances based on a given container context.
        /// </summary>
        /// <param name="containerId">The unique identifier of the context to unload the editors for.</param>
        void UnloadEditors(string containerId);
    }
}
