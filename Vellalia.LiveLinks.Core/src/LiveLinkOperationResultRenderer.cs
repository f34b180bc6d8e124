/*
 * Turns a possibly nested operation result into one error text. GetErrors walks the result tree
 * depth-first and groups the link sources of each failed result under its message text.
 * FormatMessages then writes each message, optionally with its affected links, and stops writing
 * once the text reaches 400 characters, ending with a count of what was left out. Instances are
 * made only through Create and keep the result they were given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vellalia.LiveLinks.Advanced;

namespace Vellalia.LiveLinks
{
	public class LiveLinkOperationResultRenderer
	{
		private readonly ILiveLinkOperationResult m_Result;

		public static LiveLinkOperationResultRenderer Create(ILiveLinkOperationResult operationResult)
		{
			return new LiveLinkOperationResultRenderer(operationResult);
		}

		private LiveLinkOperationResultRenderer(ILiveLinkOperationResult result)
		{
			m_Result = result;
		}

		public string GetErrors(bool showAffectedLinks)
		{
			var sourcesByMessage = new Dictionary<string, List<LiveLinkSource>>();
			AddMessages(m_Result, sourcesByMessage);
			return FormatMessages(sourcesByMessage, showAffectedLinks);
		}

		private static void AddMessages(ILiveLinkOperationResult value, IDictionary<string, List<LiveLinkSource>> sourcesByMessage)
		{
			if (!value.Succeeded)
			{
				// A failed composite with no message of its own adds nothing here; its children
				// report below.
				if (!(string.IsNullOrEmpty(value.Message) && value.IsComposite))
				{
					string message;
					if (string.IsNullOrEmpty(value.Message))
					{
						message = value.Exception == null
						          	? Messages.NoErrorDetailsAvailable()
						          	: Messages.DisplayFatalExceptionMessage(value.Exception.Message);
					}
					else
					{
						message = value.Message;
					}
					List<LiveLinkSource> sources;
					// Equal message texts share one entry, so a failure repeated across several
					// links prints once with all its sources.
					if (!sourcesByMessage.TryGetValue(message, out sources))
					{
						sources = new List<LiveLinkSource>();
						sourcesByMessage[message] = sources;
					}
					// A result without a link still registers its message, only with no source
					// under it.
					if (value.Link != null)
					{
						sources.Add(value.Link.Source);
					}
				}
			}
			// Children are visited whether or not this result succeeded.
			foreach (ILiveLinkOperationResult composite in value.Composites)
			{
				AddMessages(composite, sourcesByMessage);
			}
		}

		private static string FormatMessages(IEnumerable<KeyValuePair<string, List<LiveLinkSource>>> sourcesByMessage, bool showAffectedLinks)
		{
			bool truncated = false;
			int numberOfMessages = 0;
			int numberOfMessagesTruncated = 0;
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, List<LiveLinkSource>> pair in sourcesByMessage)
			{
				if (!truncated)
				{
					if (sb.Length > 0)
					{
						sb.AppendLine();
						sb.AppendLine();
					}
					sb.AppendLine(pair.Key);
				}
				// The limit is checked after writing, so the message that crosses 400 characters
				// is still shown in full and only later output is held back.
				TruncateIfTooLong(sb, ref truncated);

				if (pair.Value.Count > 0 && showAffectedLinks)
				{
					// Once truncated, the links count toward the omitted total; for example, if a
					// message pushes the text past 400 and has 3 links, those 3 are added to
					// numberOfMessagesTruncated and none of them is printed.
					if (truncated)
					{
						numberOfMessagesTruncated += pair.Value.Count;
					}
					else
					{
						numberOfMessages += pair.Value.Count;
						sb.AppendLine();
						sb.AppendLine(Messages.AffectedLinksHeaderText());
					}
					foreach (LiveLinkSource source in pair.Value)
					{
						if (!truncated)
						{
							sb.AppendFormat("  - {0}", source);
							sb.AppendLine();
						}
						TruncateIfTooLong(sb, ref truncated);
					}
				}
				else
				{
					if (truncated)
					{
						numberOfMessagesTruncated++;
					}
					else
					{
						numberOfMessages++;
					}
				}
			}
			// The trailer appears only when something was actually dropped after the limit was
			// reached.
			if (truncated && numberOfMessagesTruncated > 0)
			{
				sb.Append(Messages.NumberOfMessagesNotDisplayedDueToMessageTooLong(numberOfMessagesTruncated));
				sb.AppendLine();
			}
			return sb.ToString();
		}

		private static void TruncateIfTooLong(StringBuilder sb, ref bool truncated)
		{
			if (sb.Length >= 400)
			{
				truncated = true;
			}
		}

		public string GetErrors()
		{
			return GetErrors(false);
		}
	}
}
