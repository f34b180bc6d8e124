/*
 * Opens the workbooks behind a set of live links in one spreadsheet application instance that
 * stays running after this method ends. Each book is made visible, and when navigation targets a
 * bookmark, the linked sheet is activated and the linked cell selected. Links are handled in the
 * given order, and a later link to a filename already handled is reported as skipped. The per-link
 * results are then merged into one result.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Windows.Xls.Internal.Interop;
using Vellalia.LiveLinks.Xls;

namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
	internal class XlsOpenLiveLinkResources : XlsComClient, IOpenLiveLinkResources
	{
		private readonly ILiveLinkFeedback m_Feedback;

		public XlsOpenLiveLinkResources(ILog log, ILiveLinkFeedback feedback) : base(log)
		{
			m_Feedback = feedback;
		}

		private ILiveLinkOperationResult Open(XlsApp app, ILiveLink link, bool activateWorkSheet)
		{
			// Broken links fail at once, without asking the application for the book; every other
			// state tries to get the book writable.
			if (link.State != LiveLinkState.Broken)
			{
				if (!app.TryGetBook((XlsSource)link.Source, out IXlsBook book, out string failureReason, shouldOpenReadonly: false))
					return CreateFailure(link, failureReason);

				book.StayOpen();
				book.SetDisplayAlerts(true);
				book.Visible = true;
				// A missing sheet or cell is only logged at info level, so the link still counts
				// as opened successfully.
				if (activateWorkSheet)
				{
					if (book.TryGetSheet(((XlsSource)link.Source).Sheet, out var xlsSheet, out failureReason))
					{
						if (!xlsSheet.TryShowCell(link, out failureReason))
							Log.Info(Messages.UnableToOpenLiveLinkWithDefaultProgram(failureReason));
					}
					else
					{
						Log.Info(Messages.UnableToOpenLiveLinkWithDefaultProgram(failureReason));
					}
				}

				return LiveLinkOperationResult.CreateSucceeded(link);
			}

			return CreateFailure(link, Messages.LiveLinkIsBroken());
		}

		private ILiveLinkOperationResult CreateFailure(ILiveLink link, string failureReason)
		{
			return LiveLinkOperationResult.CreateFailure(
				link, Messages.UnableToOpenLiveLinkWithDefaultProgram(failureReason));
		}

		public ILiveLinkOperationResult Open(IEnumerable<ILiveLink> links, NavigateTo navigateTo)
		{
			var result = new List<ILiveLinkOperationResult>();

			using (var app = new XlsApp(Log, ROTUsage.IfAvailable, m_Feedback, fileHandler: null))
			{
				// Without this, disposing app at the end of the using block would quit the
				// application along with the books just opened.
				app.QuitOnDispose = false;
				var openedFiles = new List<string>();
				foreach (var link in links)
				{
					if (openedFiles.Contains(((XlsSource)link.Source).Filename))
					{
						result.Add(LiveLinkOperationResult.CreateSkipped(link, Messages.FileWasAlreadyOpened()));
						continue;
					}

					result.Add(Open(app, link, navigateTo == NavigateTo.Bookmark));
					// The filename is recorded even when opening failed, so later links to that
					// file are skipped too. For example, links to A.xlsx!S1 and A.xlsx!S2 give one
					// open result plus one skip. The match is plain string equality.
					openedFiles.Add(((XlsSource)link.Source).Filename);
				}
			}

			// An empty input gives an aborted result, one link returns its own result, and two or
			// more links are wrapped in a composite.
			switch (result.Count)
			{
				case 0:
					return LiveLinkOperationResult.CreateAborted(Messages.CouldNotExecuteOperationDueToNoDataGiven());
				case 1:
					return result[0];
				default:
					return LiveLinkOperationResult.CreateComposite(result);
			}
		}
	}
}
