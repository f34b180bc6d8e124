/*
 * Carries a message and an optional detail message as read-only text; the one-argument constructor
 * sets the detail to an empty string, not null.
 */
namespace Vellalia.eSankey.Calculation.SI_Units
{
	public class UnitEventArgs
	{
		private string m_Message;
		private string m_DetailMessage;

		public string Message { get { return m_Message; } }
		public string DetailMessage { get { return m_DetailMessage; } }
		
		public UnitEventArgs(string message, string detailmessage)
		{
			m_Message = message;
			m_DetailMessage = detailmessage;
		}
		
		public UnitEventArgs(string message)
		{
			m_Message = message;
			m_DetailMessage = "";
		}
	}
}
