namespace Ixvivex.UI.Actions
{
	/// <summary>
	/// Listener to handle <see cref="IAction"/> notifications.
	/// </summary>
	public interface IActionListener
	{
        /// <summary>
        /// Tells the listener that the <see cref="IAction.Enabled"/> state has changed.
        /// </summary>
		void EnabledChanged(IAction action);

        /// <summary>
        /// Tells the listener that the <see cref="IAction.Visible"/> state has changed.
        /// </summary>
		void VisibleChanged(IAction action);

		/// <summary>
		/// Tells the listener that the <see cref="IAction.Label"/> turned invalid.
		/// </summary>
		void LabelChanged(IAction action);

		/// <summary>
		/// Tells the listener that the <see cref="IAction.Tooltip"/> turned invalid.
		/// </summary>
		void ToolTipChanged(IAction action);

		/// <summary>
        /// Tells the listener that the <see cref="IAction.IconId"/> turned invalid.
        /// </summary>
		void IconIdChanged(IAction action);

		/// <summary>
        /// Tells the listener that the <see cref="IAction.State"/> turned invalid.
        /// </summary>
		void StateChanged(IAction action);

		/// <summary>
        /// Tells the listener that the <see cref="IAction"/> was executed.
        /// </summary>
		void Executed(IAction action);
	}
}
