/*
 * An application event carrying the identifier of the dialog in which context-sensitive help was
 * requested.
 */
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.Advanced
{
	public class ContextSensitiveHelpRequestedInDialog : ApplicationEvent
	{
		public string DialogId { get; }

		public ContextSensitiveHelpRequestedInDialog(string dialogId)
		{
			DialogId = dialogId;
		}
	}
}
