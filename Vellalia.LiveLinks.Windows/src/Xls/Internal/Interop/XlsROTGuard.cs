using System;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Utilities;
using Microsoft.Office.Interop.Excel;

namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
	internal sealed class XlsROTGuard : XlsComClient
	{
		private static readonly object m_Lock = new object();
		private readonly KB320369Bug m_KB320369Bug;
		private IFileHandler m_FileHandler;

		public XlsROTGuard(
			ILog log,
			Func<Advanced.ExternalApplicationAccessResult, string, string, bool> handleFailedExcelCall,
			IFileHandler fileHandler) : base(log)
		{
			m_FileHandler = fileHandler;
			m_KB320369Bug = new KB320369Bug(handleFailedExcelCall);
		}

		/// <summary>
		/// Looks for the specified workbook (e.g. <see cref="XlsSource.Filename"/>) in the Running Object Table (ROT).
		/// </summary>
		/// <param name="fileName">the (full) filename of the workbook to find the instance of.</param>
		/// <param name="book">the instance of <see cref="Workbook"/> if found, otherwise 'null'.</param>
		/// <param name="onlyVisible">if set to 'true' only ROT instances are considered which are visible.</param>
		/// <remarks>See this <see href="http://support.microsoft.com/kb/179096" /> for more information.</remarks>
		public bool TryGetBookFromROT(string fileName, out Workbook book, bool onlyVisible)
		{
			// An empty or null full path skips the ROT walk entirely, and the method returns
			// false.
			var filenameFromRot = m_FileHandler.GetFullPath(fileName);
			// The lock is static, so ROT walks are serialized across all guard instances.
			lock (m_Lock)
			{
				book = null;
				if (!string.IsNullOrEmpty(filenameFromRot))
				{
					var bindings = WalkROT(filenameFromRot);
					try
					{
						foreach (var pair in bindings)
						{
							if (!(pair.Value is Workbook workbookInRot)) continue;

							if (FileHelper.UNCFilenamesMatches(FileHelper.GetUNCPath(m_KB320369Bug.GetWorkbookFullName(workbookInRot)), filenameFromRot))
							{
								var app = workbookInRot.Application;
								try
								{
									// With onlyVisible set, a matching workbook whose application
									// is hidden is passed over and the search continues.
									if (onlyVisible && m_KB320369Bug.GetVisibility(app))
									{
										book = workbookInRot;
										break;
									}
									if (!onlyVisible)
									{
										book = workbookInRot;
										break;
									}
								}
								finally
								{
									ReleaseComObjectSafe(app);
								}
							}
						}
					}
					finally
					{
						// Every ROT object except the returned workbook is released here; the
						// caller owns the returned book and must release it.
						foreach (var obj in bindings.Values)
						{
							if (obj != null && (!ReferenceEquals(obj, book)))
								ReleaseAnyComObjectSafe(obj);
						}
					}
				}
				return (book != null);
			}
		}

		/// <summary>
		/// Closes the workbook in whichever running instance holds it, visible or not; does nothing
		/// if it is not in the ROT.
		/// </summary>
		public void ForceClose(string filename)
		{
			if (TryGetBookFromROT(filename, out Workbook book, onlyVisible: false))
			{
				try
				{
					m_KB320369Bug.CloseWorkbook(book);
				}
				finally
				{
					ReleaseComObjectSafe(book);
				}
			}
		}
	}
}
