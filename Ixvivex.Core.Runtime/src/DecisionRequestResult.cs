namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The decision a user made on a request, for example by the button that closed a dialog.
    /// </summary>
    public enum DecisionRequestResult
    {
        None,
        Ok,
        /// <summary>
        /// Same as <see cref="Ok"/>.
        /// </summary>
        OK = Ok,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No,
        /// <summary>
        /// The dialog window was closed by the means of its window manager.
        /// </summary>
        Closed,
        /// <summary>
        /// A positive decision kept for a context, e.g. "do not show again".
        /// </summary>
        Positive
    }
}
