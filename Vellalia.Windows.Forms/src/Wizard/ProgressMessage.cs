namespace Vellalia.Windows.Forms.Wizard
{
	/// <summary>
	/// User state a wizard task reports through its BackgroundWorker: advance one step, show a
	/// text, or set the maximum of the progress bar.
	/// </summary>
	public class ProgressMessage
	{
		public enum MessageType
		{
			PerformStep,
			TextChange,
			MaximumValueChange
		}

		private readonly MessageType m_Type;
		private readonly string m_Text;
		private readonly int m_Value;

		private ProgressMessage(MessageType type, string text, int value)
		{
			m_Type = type;
			m_Text = text;
			m_Value = value;
		}

		public MessageType Type
		{
			get { return m_Type; }
		}

		public string Text
		{
			get { return m_Text; }
		}

		public int Value
		{
			get { return m_Value; }
		}

		public static ProgressMessage ProgressPerformStepMessage()
		{
			return new ProgressMessage(MessageType.PerformStep, string.Empty, 0);
		}

		public static ProgressMessage ProgressTextChangeMessage(string text)
		{
			return new ProgressMessage(MessageType.TextChange, text, 0);
		}

		public static ProgressMessage ProgressMaximumValueChangeMessage(int value)
		{
			return new ProgressMessage(MessageType.MaximumValueChange, string.Empty, value);
		}

		/// <summary>
		/// A progress dialog that shows the user state as text shows the message's text.
		/// </summary>
		public override string ToString()
		{
			return m_Text ?? string.Empty;
		}
	}
}
