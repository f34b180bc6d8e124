namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Mouse gestures that can trigger an action.
    /// </summary>
    public enum ActionEventType
    {
        /// <summary>
        /// Left or right mouse click.
        /// </summary>
        Click,
        /// <summary>
        /// Double click of left mouse button.
        /// </summary>
        DoubleClick,
    }
}
