using System.Windows.Forms;


namespace Vellalia.SyntaxEditor
{
	/// <summary>
	/// Overloads that fill in defaults of an empty caption, an OK button, no icon and the first
	/// button as default.
	/// </summary>
	static class MessageBoxHelper
	{
		/// <summary>
		/// Shows a message box with the specified message
		/// </summary>
		public static DialogResult ShowMessageBox(string message)
		{
			return ShowMessageBox(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None); 
		}

		/// <summary>
		/// Shows a message box with the specified message and caption
		/// </summary>
		public static DialogResult ShowMessageBox(string message, string caption)
		{ return ShowMessageBox(message, caption, MessageBoxButtons.OK, MessageBoxIcon.None); }

		/// <summary>
		/// Shows a message box with the specified message, caption and a list of buttons
		/// </summary>
		/// <param name="message">The message text</param>
		/// <param name="caption">The caption for the message box</param>
		/// <param name="buttons">The list of avaiable buttons</param>
		/// <returns>User Click selected DialogResult</returns>
		public static DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons)
		{ return ShowMessageBox(message, caption, buttons, MessageBoxIcon.None); }

		/// <summary>
		/// Shows a message box with the specified message, caption, a list of buttons and a message icon
		/// </summary>
		/// <param name="message">The message text</param>
		/// <param name="caption">The caption for the message box</param>
		/// <param name="buttons">The list of avaiable buttons</param>
		/// <param name="icon">An icon shown in the message box</param>
		/// <returns>User Click selected DialogResult</returns>
		public static DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{ return ShowMessageBox(message, caption, buttons, icon, MessageBoxDefaultButton.Button1); }

		/// <param name="message">The message text</param>
		/// <param name="caption">The caption for the message box</param>
		/// <param name="buttons">The list of avaiable buttons</param>
		/// <param name="icon">An icon shown in the message box</param>
		/// <param name="defaultButton">The default button clicked if the users hits RETURN or presses a mapped button</param>
		/// <returns>User Click selected DialogResult</returns>
		public static DialogResult ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{ return MessageBox.Show(message, caption, buttons, icon, defaultButton, 0); }
	}
}
