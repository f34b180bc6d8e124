/*
 * Wraps one Worksheet COM object belonging to a book, and routes name, range, value and activation
 * calls through the shared m_KB320369Bug object. TryShowCell builds on TryGetCell: it activates
 * the sheet, selects the cell, makes the book visible and disposes the cell wrapper. Deleted
 * probes the sheet by reading its name; a read that throws counts as deletion and reports this
 * instance through the callback given at construction. Dispose releases the COM worksheet once.
 */
using System;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Xls;
using Vellalia.LiveLinks.Xls.Internal;
using Microsoft.Office.Interop.Excel;

namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
	internal class XlsSheet : XlsComClient, IXlsSheet, IDisposable
	{
		private readonly XlsApp                 m_App;
		private readonly XlsBook                m_Book;
		/// <summary>
		/// Invoked on every read of Deleted that finds the sheet gone, so the owner can be notified
		/// more than once.
		/// </summary>
		private readonly Action<XlsSheet>       m_NotifySheetDeleted;
		private readonly KB320369Bug            m_KB320369Bug;
		private Worksheet                       m_Worksheet;

		#region Dispose pattern
		private bool                            m_Disposed;
		#endregion

		public XlsSheet(ILog log, XlsApp app, XlsBook book, KB320369Bug kB320369Bug, Worksheet worksheet, Action<XlsSheet> notifySheetDeleted) :
			base(log)
		{
			m_App = app;
			m_Book = book;
			m_Worksheet = worksheet;
			m_NotifySheetDeleted = notifySheetDeleted;

			m_KB320369Bug = kB320369Bug;
		}

		private Worksheet InnerWorksheet
		{
			get { return m_Worksheet; }
		}

		/// <summary>
		/// Passing false means the finalizer only sets the disposed flag and does not release the
		/// COM worksheet.
		/// </summary>
		~XlsSheet()
		{
			DisposeObject(false);
		}

		public void Dispose()
		{
			DisposeObject(true);
			GC.SuppressFinalize(this);
			base.Dispose();
		}

		private void DisposeObject(bool disposing)
		{
			// Makes repeated Dispose calls do nothing after the first.
			if (m_Disposed)
				return;

			if (disposing)
			{
				ReleaseComObjectSafe(m_Worksheet);
				m_Worksheet = null;
			}

			m_Disposed = true;
		}

		public bool TryShowCell(ILiveLink link, out string failureReason)
		{
			var source = (XlsSource)link.Source;
			if (TryGetCell(source.Cell, out var xlsCell, out failureReason))
			{
				m_KB320369Bug.Activate(InnerWorksheet);
				((XlsCell)xlsCell).Select();
				m_Book.Visible = true;
				((IDisposable)xlsCell).Dispose();
				failureReason = string.Empty;
				return true;
			}

			// On failure the reason from TryGetCell is wrapped together with the link's cell
			// reference.
			failureReason = Messages.XlsUnableToLocateCellValueReference(((XlsSource)link.Source).Cell, failureReason);
			return false;
		}

		public void Rename(string value)
		{
			m_KB320369Bug.SetWorksheetName(InnerWorksheet, value);
		}

		public bool TryGetCell(string cellReference, out IXlsCell xlsCell, out string failureReason)
		{
			if (m_KB320369Bug.TryGetRange(InnerWorksheet, cellReference, out var range, out failureReason))
			{
				// A multi-cell range is rejected. For example, a two-by-two reference has Count 4,
				// and the message reports its A1 address and sheet name.
				if (range.Count > 1)
				{
					failureReason = Messages.XlsCellCannotConsistOfMoreThanOneCell(
						range.Address[ReferenceStyle: XlReferenceStyle.xlA1, External: Type.Missing, RelativeTo: Type.Missing], ((Worksheet)range.Worksheet).Name);
					xlsCell = null;
					return false;
				}

				// The new XlsCell takes the range; the caller is responsible for disposing it, as
				// TryShowCell does.
				xlsCell = new XlsCell(Log, m_Book, m_KB320369Bug, range);
				failureReason = null;
				return true;
			}

			// failureReason here is whatever TryGetRange reported.
			xlsCell = null;
			return false;
		}

		public string Name
		{
			get { return m_KB320369Bug.GetWorksheetName(InnerWorksheet); }
		}

		public bool Deleted
		{
			get
			{					
				try
				{
					// Any exception from reading the name is taken to mean the sheet no longer
					// exists.
					m_KB320369Bug.GetWorksheetName(m_Worksheet);
				}
				catch (Exception)
				{
					m_NotifySheetDeleted.Invoke(this);
					return true;
				}
				return false;
			}
		}

		public void SetValue(string cellReference, object value)
		{
			m_KB320369Bug.SetValue(m_Worksheet, cellReference, value);
		}

		public bool HasName(string sheetName)
		{
			// Uses SheetNameMatches rather than plain equality, unlike a direct comparison with
			// Name.
			return XlsHelper.SheetNameMatches(m_KB320369Bug.GetWorksheetName(InnerWorksheet), sheetName);
		}
	}
}
