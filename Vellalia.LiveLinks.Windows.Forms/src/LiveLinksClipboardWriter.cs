using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Vellalia.LiveLinks.Windows.Forms.Properties;

namespace Vellalia.LiveLinks.Windows.Forms
{
	/// <summary>
	/// This class is responsible for collecting and writing the required data to the clipboard for the copy functionality.
	/// </summary>
	internal class LiveLinksClipboardWriter
	{
		public void CopyToClipboard(IEnumerable<RenderedLink> liveLinks)
		{
			IDataObject clipboardData = new DataObject();

			// ToArray builds every row, so a null link throws here before the clipboard is
			// touched.
			IEnumerable<string[]> values = liveLinks.Select(x => new RenderedLiveLinkWrapper(x).GetValues()).ToArray();
			string tabSeparatedData = GetTabSeparatedData(values);

			clipboardData.SetData(DataFormats.Text, tabSeparatedData);

			try
			{
				// Copy set to true keeps the text after the application exits. Five tries 400 ms
				// apart wait about 2 seconds in all for a busy clipboard.
				Clipboard.SetDataObject(clipboardData, /* copy */ true, /* retryTimes */ 5, /* retryDelay */  400);
				// Note: cannot use parameterless Clipboard.SetDataObject() because it does one retry with delay 100 ms which is too short for Excel or Word
			}
			catch (ExternalException)
			{
				MessageBox.Show(
					String.Format(Resources.CopyTableFailed, Environment.NewLine),
					Resources.CopyTableFailedCaption,
					MessageBoxButtons.OK,
					MessageBoxIcon.Hand);
			}
		}

		private string GetTabSeparatedData(IEnumerable<string[]> values)
		{
			StringBuilder clipboardStringBuilder = new StringBuilder();

			string[] columns = RenderedLiveLinkWrapper.GetColumns();
			// The header row comes first, and its order must match GetValues so each value lands
			// under its column.
			clipboardStringBuilder.AppendLine(string.Join("\t", columns));

			foreach (string[] stringArray in values)
			{
				string[] withAppostrophes = AddApostropheIfLineBreaksPresent(stringArray);
				clipboardStringBuilder.AppendLine(string.Join("\t", withAppostrophes));
			}

			return clipboardStringBuilder.ToString();
		}

		/// <summary>
		/// A value with CR or LF is wrapped in double quotes, so a reader that honours quoted
		/// fields keeps it in one cell. For example a\nb becomes "a\nb". Every entry must be
		/// non-null, because Contains is called on each one.
		/// </summary>
		private static string[] AddApostropheIfLineBreaksPresent(string[] strings)
		{
			string[] result = new string[strings.Length];
			for (int i = 0; i < strings.Length; i++)
			{
				string value = strings[i];

				if (value.Contains("\r") || value.Contains("\n"))
				{
					result[i] = "\"" + strings[i] + "\"";
				}
				else
				{
					result[i] = strings[i];
				}
			}

			return result;
		}

		/// <summary>
		/// This is a small wrapper class handling rendered live links conversion in the context of the clipboard copying.
		/// </summary>
		private class RenderedLiveLinkWrapper
		{
			private readonly RenderedLink m_LiveLink;

			public RenderedLiveLinkWrapper(RenderedLink liveLink)
			{
				if (liveLink == null)
				{
					throw new ArgumentNullException("liveLink");
				}

				m_LiveLink = liveLink;
			}
			
			/// <summary>
			/// Returns an array of the human readable names (translated!) of the columns of ILiveLinks.
			/// </summary>
			public static string[] GetColumns()
			{
				return new[]
				{
					Resources.ColumnNameState,
					Resources.ColumnNameUsedBy,
					Resources.ColumnNameName,
					Resources.ColumnNameScope,
					Resources.ColumnNameReference,
					Resources.ColumnNameValue
				};
			}

			/// <summary>
			/// Returns an array of string. Values of ILiveLinks in the same order as <see cref="GetColumns"/>.
			/// </summary>
			public string[] GetValues()
			{
				// State is written as the enum member name rather than its number.
				return new List<string>
				{
					Enum.GetName(typeof(LiveLinkState), m_LiveLink.State), 
					m_LiveLink.TargetsDisplayText,
					m_LiveLink.Name,
					m_LiveLink.Scope,
					m_LiveLink.ValueUrl,
					m_LiveLink.Value
				}.ToArray();
			}
		}
	}
}
