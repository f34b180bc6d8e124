/*
 * Builds the user-facing texts of the live-link library from localized resource strings, mostly by
 * filling String.Format placeholders with the given arguments. Methods without parameters return a
 * resource as it is. Those taking a failure reason, error, operation or exception message first
 * pass it through FormatInlineMessage, which strips trailing periods so the text can sit inside a
 * surrounding sentence. Combine and XlsFailedToAccessExcel join their parts with line breaks and
 * use no resource template for the joining.
 */
using System;
using Vellalia.LiveLinks.Properties;

namespace Vellalia.LiveLinks
{
	public static class Messages
	{
		/// <summary>
		/// The address fills {0} and the worksheet name {1}, so the resource text decides their
		/// order in the sentence.
		/// </summary>
		public static string XlsCellCannotConsistOfMoreThanOneCell(string address, string worksheetName)
		{
			return String.Format(Resources.XlsCellCannotConsistOfMoreThanOneCell, address, worksheetName);
		}

		public static string XlsCannotAccessExcelDueToExcelIsBusy()
		{
			return Resources.XlsCannotAccessExcelDueToExcelIsBusy;
		}

		/// <summary>
		/// A null or empty COM message yields the bare resource; otherwise the resource text comes
		/// first, then a line break, then the exception message.
		/// </summary>
		public static string XlsFailedToAccessExcel(string comExceptionMessage = null)
		{
			if (!string.IsNullOrEmpty(comExceptionMessage))
			{
				return string.Format("{0}{1}{2}", Resources.XlsFailedToAccessExcel, Environment.NewLine, comExceptionMessage);
			}
			return Resources.XlsFailedToAccessExcel;
		}

		/// <summary>
		/// The file name is inserted as given, with no path trimming or quoting.
		/// </summary>
		public static string FileDoesNotExist(string filename)
		{
			return String.Format(Resources.FileDoesNotExist, filename);
		}

		public static string XlsFileIsAnInvalidExcelFile(string filename)
		{
			return String.Format(Resources.XlsFileIsAnInvalidExcelFile, filename);
		}

		public static string XlsFileHasUnsupportedWorkbookDataFormat(string filename)
		{
			return String.Format(Resources.XlsFileHasUnsupportedWorkbookDataFormat, filename);
		}

		public static string XlsWorksheetDoesNotExist(string sheet)
		{
			return String.Format(Resources.XlsWorksheetDoesNotExist, sheet);
		}

		public static string XlsCannotGetRangeForUnassignedCellReference()
		{
			return Resources.XlsCannotGetRangeForUnassignedCellReference;
		}

		public static string XlsCannotGetRangeForInvalidCellReference(string cell)
		{
			return String.Format(Resources.XlsCannotGetRangeForInvalidCellReference, cell);
		}

		public static string XlsWorkbookIsCurrentlyNotOpenInExcel(string filename)
		{
			return String.Format(Resources.XlsWorkbookIsCurrentlyNotOpenInExcel, filename);
		}

		public static string FileWasAlreadyOpened()
		{
			return Resources.FileWasAlreadyOpened;
		}

		/// <summary>
		/// failureReason must not be null, since FormatInlineMessage calls TrimEnd on it.
		/// </summary>
		public static string UnableToOpenLiveLinkWithDefaultProgram(string failureReason)
		{
			return string.Format(Resources.UnableToOpenLiveLinkWithDefaultProgram, FormatInlineMessage(failureReason));
		}

		/// <summary>
		/// Removes every trailing period, not just one: "Access denied..." becomes "Access denied",
		/// while inner periods stay. An empty string stays empty, and null throws a
		/// NullReferenceException.
		/// </summary>
		private static string FormatInlineMessage(string failureReason)
		{
			return failureReason.TrimEnd('.');
		}

		/// <summary>
		/// The file name fills {0} unchanged and the trimmed reason fills {1}.
		/// </summary>
		public static string XlsUnableToOpenWorkbook(string filename, string failureReason)
		{
			return String.Format(Resources.XlsUnableToOpenWorkbook, filename, FormatInlineMessage(failureReason));
		}

		public static string XlsUnableToOpenWorkbookMaybeSeveralFilesWithSameName()
		{
			return Resources.XlsUnableToOpenWorkbookMaybeSeveralFilesWithSameName;
		}

		public static string XlsUnableToCreateExcelApplication(string failureReason)
		{
			return String.Format(Resources.XlsUnableToCreateExcelApplication, FormatInlineMessage(failureReason));
		}

		/// <summary>
		/// The cell text fills {0} and the trimmed reason {1}.
		/// </summary>
		public static string XlsCannotGetRangeForCellReference(string cell, string failureReason)
		{
			return String.Format(Resources.XlsCannotGetRangeForCellReference, cell, FormatInlineMessage(failureReason));
		}

		/// <summary>
		/// String.Format without a provider uses the current culture, so a numeric or date maxValue
		/// follows local formatting.
		/// </summary>
		public static string InvalidDueToValueGreaterThanMaxValue(object maxValue)
		{
			return string.Format(Resources.InvalidDueToValueGreaterThanMaxValue, maxValue);
		}

		/// <summary>
		/// Fills the resource's placeholder with minValue, formatted under the current culture like
		/// the maximum case.
		/// </summary>
		public static string InvalidDueToValueLowerThanMaxValue(object minValue)
		{
			return string.Format(Resources.InvalidDueToValueLessThanMinValue, minValue);
		}

		public static string InvalidDueToValueUnassigned()
		{
			return Resources.InvalidDueToValueUnassigned;
		}

		public static string PropertyMustNotBeEmptyWarning(string propertyName)
		{
			return String.Format(Resources.PropertyMustNotBeEmpty, propertyName);
		}

		public static string CouldNotExecuteOperationDueToNoProviderResponsibleDisplayText(string operation)
		{
			return string.Format(Resources.CouldNotExecuteOperationDueToNoProviderResponsible, operation);
		}

		public static string CouldNotCreateLiveLinkFromClipboardDueToUnknownDataFormatDisplayText()
		{
			return Resources.CouldNotCreateLiveLinkFromClipboardDueToUnknownDataFormat;
		}

		public static string CannotUpdateLiveLink()
		{
			return Resources.CannotUpdateLiveLinkTitle;
		}

		public static string AskIfToSelectNewFile()
		{
			return Resources.AskIfToSelectNewFile;
		}

		/// <summary>
		/// Puts two line breaks, so one empty line, between the texts: "A" and "B" give A, line
		/// break, line break, B. String.Format turns a null part into an empty string.
		/// </summary>
		public static string Combine(string first, string second)
		{
			return String.Format("{0}{1}{2}", first, Environment.NewLine + Environment.NewLine, second);
		}

		public static string XlsFileFilter()
		{
			return Resources.FileFilterExcel;
		}

		public static string NotLinkedToAnyTargetAndWillBeRemoved()
		{
			return Resources.NotLinkedToAnyTargetAndWillBeRemoved;
		}

		public static string CreateLiveLinkFromClipboardFailedDataFormatNotFound()
		{
			return Resources.CreateLiveLinkFromClipboardFailedDataFormatNotFound;
		}

		public static string CreateLiveLinkFromClipboardFailedDueToNonLocalPath()
		{
			return Resources.CreateLiveLinkFromClipboardFailedDueToNonLocalPath;
		}

		public static string CreateLiveLinkFromClipboardFailedDueTo(string failureReason)
		{
			// The reason is trimmed of trailing periods before it fills the single placeholder, so
			// it must not be null.
			return String.Format(Resources.CreateLiveLinkFromClipboardFailedDueTo, FormatInlineMessage(failureReason));
		}

		public static string XlsCreateLiveLinkFromClipboardFailedWorkbookNameEmpty(string sheet, string cell)
		{
			return String.Format(Resources.XlsCreateLiveLinkFromClipboardFailedWorkbookNameEmpty, sheet, cell);
		}

		/// <summary>
		/// The file name fills {0} and the sheet {1}.
		/// </summary>
		public static string XlsCreateLiveLinkFromClipboardFailedSheetnameNotFoundDueToIPAddress(string filename, string sheet)
		{
			return string.Format(Resources.XlsCreateLiveLinkFromClipboardFailedSheetnameNotFoundDueToIPAddress, filename, sheet);
		}

		/// <summary>
		/// Three placeholders, filled in argument order: file name, sheet, then the support
		/// address.
		/// </summary>
		public static string XlsCreateLiveLinkFromClipboardFailedSheetnameNotFound(string filename, string sheet, string supportAddress)
		{
			return String.Format(Resources.XlsCreateLiveLinkFromClipboardFailedSheetnameNotFound, filename, sheet, supportAddress);
		}

		public static string XlsCreateLiveLinkFromClipboardUnsavedExcel(string liveLinkSource)
		{
			return string.Format(Resources.XlsCreateLiveLinkFromClipboardUnsavedExcel, liveLinkSource);
		}

		public static string CreateLiveLinksOperation()
		{
			return Resources.CreateLiveLinksOperation;
		}

		public static string CreateLiveLinksFromXmlFailedDueToUnknownSourceType(string sourceTypeId)
		{
			return string.Format(Resources.CreateLiveLinksFromStorageFailedDueToUnknownSourceType, sourceTypeId);
		}

		public static string EditLiveLinksOperation()
		{
			return Resources.EditLiveLinksOperation;
		}

		/// <summary>
		/// The renderer uses this for a failed result that carries an exception but no message; the
		/// exception text loses its trailing periods.
		/// </summary>
		public static string DisplayFatalExceptionMessage(string exceptionMessage)
		{
			return String.Format(Resources.DisplayFatalExceptionMessage, FormatInlineMessage(exceptionMessage));
		}

		public static string LiveLinkIsBroken()
		{
			return Resources.LiveLinkIsBroken;
		}

		public static string XlsExcelApplicationName()
		{
			return Resources.XlsExcelApplicationName;
		}

		public static string AccessToLiveLinkDeniedCaption()
		{
			return Resources.AccessToLiveLinkDeniedCaption;
		}

		public static string AccessToLiveLinkDeniedPleaseEnsureApplicationAccessible(string applicationName)
		{
			// applicationName goes in unchanged, without trimming.
			return string.Format(Resources.AccessToLiveLinkDeniedPleaseEnsureApplicationAccessible, applicationName);
		}

		public static string SourceName()
		{
			return Resources.SourceName;
		}

		public static string XlsSourceCell()
		{
			return Resources.XlsSourceCell;
		}

		public static string XlsSourceSheet()
		{
			return Resources.XlsSourceSheet;
		}

		/// <summary>
		/// The trimmed reason fills the single placeholder; a null reason throws before formatting.
		/// </summary>
		public static string PasteFromClipboardFailed(string failureReason)
		{
			return String.Format(Resources.PasteFromClipboardFailed, FormatInlineMessage(failureReason));
		}

		public static string PasteFromClipboardOperation()
		{
			return Resources.PasteFromClipboardOperation;
		}

		public static string PasteAbortedDueToNoTarget()
		{
			return Resources.PasteAbortedDueToNoTarget;
		}

		public static string InvalidDueToErrorInReferencedValue()
		{
			return Resources.InvalidDueToErrorInReferencedValue;
		}

		public static string SourceIsNotDefinedProperly()
		{
			return Resources.SourceIsNotDefinedProperly;
		}

		/// <summary>
		/// The renderer passes in how many messages or links it left out after its 400-character
		/// limit.
		/// </summary>
		public static string NumberOfMessagesNotDisplayedDueToMessageTooLong(int number)
		{
			return string.Format(Resources.NumberOfMessagesNotDisplayedDueToMessageTooLong, number);
		}

		public static string OperationFailedWithError(string error)
		{
			return string.Format(Resources.OperationFailedWithErrorMessageText, FormatInlineMessage(error));
		}

		/// <summary>
		/// The trimmed operation fills {0} and the trimmed error {1}, the reverse of the parameter
		/// order; both must be non-null.
		/// </summary>
		public static string OperationFailedWithError(string error, string operation)
		{
			return string.Format(Resources.OperationFailedWithErrorForOperationMessageText, FormatInlineMessage(operation),
				FormatInlineMessage(error));
		}

		/// <summary>
		/// Fallback text the renderer uses when a failed result has neither a message nor an
		/// exception.
		/// </summary>
		public static string NoErrorDetailsAvailable()
		{
			return Resources.NoErrorDetailsAvalaible;
		}

		/// <summary>
		/// Heading the renderer writes above the bulleted list of affected link sources.
		/// </summary>
		public static string AffectedLinksHeaderText()
		{
			return Resources.AffectedLinksHeaderText;
		}

		/// <summary>
		/// The count fills the single placeholder, formatted under the current culture.
		/// </summary>
		public static string NumberOfMessagesInTotal(int number)
		{
			return string.Format(Resources.NumberOfMessagesInTotal, number);
		}

		public static string XlsUnableToLocateNamedValueReference(string name, string failureReason)
		{
			return String.Format(Resources.XlsUnableToLocateNamedValueReference, name, FormatInlineMessage(failureReason));
		}

		/// <summary>
		/// The cell fills {0} and the trimmed reason {1}, as in the named-value variant above.
		/// </summary>
		public static string XlsUnableToLocateCellValueReference(string cell, string failureReason)
		{
			return String.Format(Resources.XlsUnableToLocateCellValueReference, cell, FormatInlineMessage(failureReason));
		}

		public static string UpdateLiveLinksOperation()
		{
			return Resources.UpdateLiveLinksOperation;
		}

		public static string UpdateLiveLinksDueToLoadQuestion(string fileDetails)
		{
			// {0} receives fileDetails, and {1} receives a line break only when fileDetails is
			// non-empty; with null or empty details both placeholders become empty.
			return String.Format(Resources.UpdateLiveLinksDueToLoadQuestion, fileDetails, string.IsNullOrEmpty(fileDetails) ? string.Empty : Environment.NewLine);
		}

		public static string XlsNameIsDefinedAtWorkbookScope(string name)
		{
			return String.Format(Resources.XlsNameIsDefinedAtWorkbookScope, name);
		}

		/// <summary>
		/// The name fills {0} and the scope {1}.
		/// </summary>
		public static string XlsNameIsDefinedAtWorksheetScope(string name, string scope)
		{
			return String.Format(Resources.XlsNameIsDefinedAtWorksheetScope, name, scope);
		}

		public static string OpenLiveLinksOperation()
		{
			return Resources.OpenLiveLinksOperation;
		}

		public static string OperationAborted()
		{
			return Resources.OperationAborted;
		}

		public static string OperationDataProcessStateSucceeded()
		{
			return Resources.OperationDataProcessStateSucceeded;
		}

		public static string OperationDataProcessStateSkipped()
		{
			return Resources.OperationDataProcessStateSkipped;
		}

		public static string OperationDataProcessStateAborted()
		{
			return Resources.OperationDataProcessStateAborted;
		}

		public static string OperationDataProcessStateFailed()
		{
			return Resources.OperationDataProcessStateFailed;
		}

		public static string OperationSkipped()
		{
			return Resources.OperationSkipped;
		}

		public static string TrackExternalChangesOperation()
		{
			return Resources.TrackExternalChangesOperation;
		}

		/// <summary>
		/// The number fills the single placeholder and is formatted under the current culture.
		/// </summary>
		public static string CouldNotProcessLiveLinks(int number)
		{
			return string.Format(Resources.CouldNotProcessLiveLinks, number);
		}

		public static string NoLiveLinksToUpdateAvailable()
		{
			return Resources.NoLiveLinksToUpdateAvailable;
		}

		public static string SuccessfullyProcessedLiveLinks(int number)
		{
			// The count of processed links fills the single placeholder.
			return string.Format(Resources.SuccessfullyProcessedLiveLinks, number);
		}

		public static string ChangeResourceOperation()
		{
			return Resources.ChangeResourceOperation;
		}

		public static string XlsNameNotDefinedInGlobalScope(string name)
		{
			return String.Format(Resources.XlsNameNotDefinedInGlobalScope, name);
		}

		/// <summary>
		/// The name fills {0} and the sheet {1}.
		/// </summary>
		public static string XlsNameNotDefinedInWorksheetScope(string name, string sheet)
		{
			return String.Format(Resources.XlsNameNotDefinedInWorksheetScope, name, sheet);
		}

		public static string ChangeResourceFromTo(string fromValue, string toValue)
		{
			// fromValue fills {0} and toValue {1}; null values print as empty text.
			return string.Format(Resources.ChangeResourceFromTo, fromValue, toValue);
		}

		public static string CouldNotExecuteOperationDueToNoDataGiven()
		{
			return Resources.CouldNotExecuteOperationDueToNoDataGiven;
		}
	}
}
