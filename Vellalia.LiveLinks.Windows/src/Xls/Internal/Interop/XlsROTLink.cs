/*
 * Watches one spreadsheet source (file, sheet and cell) inside a running application and reports
 * state changes to a callback. Polling through CheckForChanges fills a fresh change in a fixed
 * order: workbook, then worksheet, then cell. Each step reads the flags set by the step before it
 * and the flags of the last reported change. The book's close and sheet-change events build
 * changes directly. Both paths end in TrackChange, which forwards a change only when it differs
 * from the last one and then makes it the new baseline. Event subscriptions follow m_Book: they
 * are added when the book is found and removed before the reference is dropped or on dispose.
 */
using System;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Utilities;
using Vellalia.LiveLinks.Xls;
using Vellalia.LiveLinks.Xls.Internal;

namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
	internal sealed class XlsROTLink : XlsComClient
	{
		private readonly XlsApp m_App;
		private readonly XlsSource m_Source;
		private readonly Action<XlsExternalChange> m_OnChanged;
		private IXlsBook m_Book;
		/// <summary>
		/// Last forwarded change; it is the comparison baseline, and its live flags decide what the
		/// refresh steps re-read.
		/// </summary>
		private XlsExternalChange m_Previous;

		private IXlsSheet m_Sheet;
		/// <summary>
		/// Lets SwitchWorkbookEventRegistration detach the handlers exactly once, and only when
		/// they were attached.
		/// </summary>
		private bool m_WorkbookEventsRegistered;

		public XlsROTLink(ILog log, XlsApp xlsApp, XlsSource source, Action<XlsExternalChange> onChanged) : base(log)
		{
			m_Source = source;
			m_Previous = new XlsExternalChange(m_Source);
			m_OnChanged = onChanged;
			m_App = xlsApp;
		}

		protected override void DisposeManagedResources()
		{
			SwitchWorkbookEventRegistration(register: false);
			base.DisposeManagedResources();
		}

		/// <summary>
		/// An exception from any refresh step is recorded on the change rather than thrown, so a
		/// failing poll is still reported if it differs from the last state.
		/// </summary>
		public void CheckForChanges()
		{
			var current = new XlsExternalChange(m_Source);
			try
			{
				// The order matters: RefreshWorksheet reads ResourceIsLive set by RefreshWorkbook,
				// and RefreshCell reads ValueIsLive set by RefreshWorksheet.
				RefreshWorkbook(current);
				RefreshWorksheet(current);
				RefreshCell(current);
			}
			catch (Exception ex)
			{
				current.AddException(ex);
			}

			TrackChange(current);
		}

		private void TrackChange(XlsExternalChange change)
		{
			// Identical consecutive states are dropped, so the callback fires once per transition
			// rather than once per poll.
			if (m_Previous.Matches(change))
				return;
			
			m_Previous = change;
			m_OnChanged.Invoke(change);
		}

		private void RefreshCell(XlsExternalChange change)
		{
			if (!change.ResourceIsLive || !change.ValueIsLive)
				return;

			// A value that was live and not a formula is not re-read on a poll; only a formula or
			// a previously unavailable value is fetched again.
			if (!m_Previous.ValueIsLive || m_Previous.IsFormula)
			{
				if (m_Sheet.TryGetCell(change.ChangedSource.Cell, out var xlsValue, out var failureReason))
				{
					// An error value is stored as its text and also recorded as a failure.
					if (xlsValue.IsValueError)
					{
						change.ChangedValue = xlsValue.ValueErrorText;
						change.AddFailure(xlsValue.ValueErrorText);
						return;
					}

					change.ChangedValue = xlsValue.Value;
					change.IsFormula = xlsValue.IsFormula;
					return;
				}

				change.AddFailure(Messages.XlsCannotGetRangeForCellReference(change.ChangedSource.Cell, failureReason));
			}
		}

		private void RefreshWorkbook(XlsExternalChange change)
		{
			if (m_Book != null && FileHelper.UNCFilenamesMatches(m_Book.GetFullFilenameUNC(), FileHelper.GetUNCPath(m_Source.Filename)))
			{
				change.ResourceIsLive = true;
				return;
			}

			// The book was dropped, for example by the close event, so the resource is reported as
			// gone.
			if (m_Previous.ResourceIsLive && m_Book == null)
			{
				change.ResourceIsLive = false;
				return;
			}

			// The book is still held but its full name no longer matches the source, so the change
			// carries the source cloned with the book's current name. The book is dropped so that
			// the next poll searches again.
			if (m_Previous.ResourceIsLive && m_Book != null)
			{
				change.ChangedSource = change.ChangedSource.CloneForNewFilename(m_Book.GetFullFilenameUNC());
				change.ResourceIsLive = false;
				UndefineBook();
				return;
			}

			// Only when nothing was live before does the poll search the application for the book
			// and subscribe to its events.
			if(m_App.TryGetBook(m_Source, out m_Book, out _))
			{
				SwitchWorkbookEventRegistration(register: true);
				change.ResourceIsLive = true;
				return;
			}
			
			UndefineBook();
			change.ResourceIsLive = false;
		}

		/// <summary>
		/// Unregisters from the workbook events and drops the reference to the book.
		/// </summary>
		/// <remarks>
		/// We need to unregister ourselves from the event sooner than required (than in <see cref="DisposeManagedResources"/>) because a COM client can be only released after a
		/// COM object is releasing it.
		/// </remarks>
		private void UndefineBook()
		{
			SwitchWorkbookEventRegistration(register: false);
			m_Book = null;
		}

		private void RefreshWorksheet(XlsExternalChange change)
		{
			// The sheet was live and still exists under a different name, so the change carries
			// the source cloned with the new sheet name and marks the value not live. Reading
			// Deleted can itself trigger the sheet's deletion callback.
			if (m_Previous.ValueIsLive && m_Sheet != null && !m_Sheet.Deleted && m_Sheet.Name != m_Source.Sheet)
			{
				change.ChangedSource = change.ChangedSource.CloneForNewSheet(m_Sheet.Name);
				change.ValueIsLive = false;
				m_Sheet = null;
				return;
			}

			if (!change.ResourceIsLive || (m_Sheet != null && m_Sheet.Deleted))
			{
				change.ValueIsLive = false;
				m_Sheet = null;
				return;
			}

			if (m_Sheet != null && m_Sheet.Name == m_Source.Sheet)
			{
				change.ValueIsLive = true;
				return;
			}

			// Reached only with a live resource and no usable sheet; the sheet is looked up again
			// by name.
			change.ValueIsLive = m_Book.TryGetSheet(change.ChangedSource.Sheet, out m_Sheet, out _);
		}

		private void HandleExternalWorkbookBeforeCloseEvent(object sender, XlsBookClosingEventArgs args)
		{
			// The book is closing, so the book and sheet are dropped and an Unavailable state is
			// pushed immediately instead of waiting for the next poll.
			UndefineBook();
			m_Sheet = null;
			var change = new XlsExternalChange(m_Source)
			{
				ResourceIsLive = false,
				ValueIsLive = false,
				ChangedState = LiveLinkState.Unavailable
			};
			TrackChange(change);
		}

		private void HandleExternalWorkbookSheetChangeEvent(object sender, XlsSheetCellChangedEventArgs args)
		{
			// The edited cell is compared with the source cell as a string, so it only matches
			// when the source stores the same R1C1 text.
			if (!XlsHelper.TryConvertToR1C1Format(args.Row, args.Column, out var rangeReference))
			{
				Log.Error<XlsROTLink>($"Excel SheetChange event: Failed to convert target range 'R{args.Row}C{args.Column}' to R1C1 format.");
				return;
			}

			if (m_Book == null)
			{
				Log.Fatal<XlsROTLink>($"Excel SheetChange event: Failed to handle '{args.Sheet}!{rangeReference}', no book assigned.");
				return;
			}

			// The sheet reference may have been dropped earlier; an edit on the source sheet
			// reacquires it.
			if (m_Sheet == null && XlsHelper.SheetNameMatches(args.Sheet, m_Source.Sheet))
			{
				if (!m_Book.TryGetSheet(m_Source.Sheet, out m_Sheet, out var failureReason))
				{
					Log.Fatal<XlsROTLink>($"Excel SheetChange event: Failed to handle '{args.Sheet}!{rangeReference}', could not retrieve sheet from book '{m_Book.GetFullFilenameUNC()}' ({failureReason}).");
					return;
				}
			}

			var change = new XlsExternalChange(m_Source);
			// For a named source, the edit may land where the name now points. For example, if the
			// name now resolves to Sheet2 and R5C3, an edit at Sheet2 R5C3 matches after the clone
			// below.
			if (rangeReference != m_Source.Cell || (!XlsHelper.SheetNameMatches(args.Sheet, m_Source.Sheet)))
			{
				if (m_Source.IsNamed && m_Book.TryResolveNamedReference(m_Source.Name, m_Source.Scope, out var sheet, out var cell))
					change.ChangedSource = change.ChangedSource.CloneForNewSheetAndCell(sheet, cell);
			}

			if (rangeReference == change.ChangedSource.Cell && XlsHelper.SheetNameMatches(args.Sheet, change.ChangedSource.Sheet))
			{
				Log.Debug<XlsROTLink>($"Excel SheetChange event: '{args.Sheet}!{rangeReference}' matches source. Changing value to '{args.Value}'.");
				// An error value sets the Error state; any other value sets Alive and carries the
				// formula flag.
				if (args.IsValueError)
				{
					change.ChangedValue = args.ValueErrorText;
					change.AddFailure(args.ValueErrorText);
					change.ChangedState = LiveLinkState.Error;
				}
				else
				{
					change.ChangedValue = args.Value;
					change.IsFormula = args.IsFormula;
					change.ChangedState = LiveLinkState.Alive;
				}

				change.ResourceIsLive = true;
				change.ValueIsLive = true;
				TrackChange(change);
			}
			else
			{
				Log.Debug<XlsROTLink>($"Excel SheetChange event: '{args.Sheet}!{rangeReference}' does not match source. Value '{args.Value}'.");
			}
		}

		private void SwitchWorkbookEventRegistration(bool register)
		{
			// Detaching before attaching prevents double subscription. Because handlers are
			// removed from the current m_Book, this must run before m_Book is cleared, which is
			// why UndefineBook calls it first.
			if (m_WorkbookEventsRegistered)
			{
				m_Book.Closing -= HandleExternalWorkbookBeforeCloseEvent;
				m_Book.SheetChanged -= HandleExternalWorkbookSheetChangeEvent;
				m_WorkbookEventsRegistered = false;

			}

			if (register)
			{
				m_Book.Closing += HandleExternalWorkbookBeforeCloseEvent;
				m_Book.SheetChanged += HandleExternalWorkbookSheetChangeEvent;
				m_WorkbookEventsRegistered = true;
			}
		}
	}
}
