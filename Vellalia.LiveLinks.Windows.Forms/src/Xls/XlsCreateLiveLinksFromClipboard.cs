/*
 * Builds a live link to a spreadsheet cell from what is on the Windows clipboard.
 * TryCreateLiveLinkFromClipboard first checks the clipboard formats with CanHandleDataObject.
 * TryConvertToSource then decodes the "Link", "Link Source" and "XML Spreadsheet" streams into an
 * XlsSource plus the copied cell value. BookAndSheetExistInROT confirms that a running spreadsheet
 * application has that workbook and sheet open, and only then is the link created through the
 * injected ICreateLiveLinks. Failures of the two caught exception types and of the checks are
 * reported through the failureReason out parameter with user-facing messages.
 */
namespace Vellalia.LiveLinks.Windows.Forms.Xls
{
    using Vellalia.Core.Logging;
    using Vellalia.LiveLinks.Advanced;
    using Vellalia.LiveLinks.Windows.Xls;
    using Vellalia.LiveLinks.Xls;
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using static Vellalia.LiveLinks.Windows.Xls.Internal.Interop.XlsComClient;

    public class XlsCreateLiveLinksFromClipboard : ICreateLiveLinksFromClipboard
    {
        private readonly ILog m_Log;
        /// <summary>
        /// Clipboard format names. A data object is accepted only when both "Link" and "XML
        /// Spreadsheet" are present, while "Link Source" is an optional fallback for finding the
        /// file name.
        /// </summary>
        private const string m_LinkDataFormat = "Link";
        private const string m_LinkSourceDataFormat = "Link Source";
        private const string m_SpreadsheetDataFormat = "XML Spreadsheet";
        private readonly ILiveLinkFeedback m_Feedback;
        private readonly ICreateLiveLinks m_CreateLinks;
        private readonly IFileHandler m_FileHandler;
        /// <summary>
        /// Used only in the sheet-not-found message for file names that do not start with an
        /// IP-based UNC host.
        /// </summary>
        private readonly string m_SupportAddress;

        protected ILog Log
        {
            get { return m_Log; }
        }

        public XlsCreateLiveLinksFromClipboard(ILog log, ILiveLinkFeedback feedback, ICreateLiveLinks createLinks, IFileHandler fileHandler, string supportAddress)
        {
            m_FileHandler = fileHandler;
            m_SupportAddress = supportAddress;
          
            m_Log = log;
            m_Feedback = feedback;
            m_CreateLinks = createLinks;
        }

        /// <summary>
        /// Reports whether the workbook is open in a running spreadsheet application and contains
        /// the sheet, by attaching through the running object table in read-only existence mode.
        /// isSaved is the workbook's saved state and is false whenever the lookup fails. The
        /// XlsSource properties and every ROT key are logged first, which puts what was searched
        /// for next to what is open.
        /// </summary>
        private bool BookAndSheetExistInROT(string filename, string sheetname, string cell, out bool isSaved)
        {
            var xlsSource = new XlsSource(filename, sheetname, cell);
            Log.Info<XlsCreateLiveLinksFromClipboard>("XlsSource.Cell = " + xlsSource.Cell);
            Log.Info<XlsCreateLiveLinksFromClipboard>($"XlsSource.Exists = {xlsSource.Exists}");
            Log.Info<XlsCreateLiveLinksFromClipboard>("XlsSource.Filename = " + xlsSource.Filename);
            Log.Info<XlsCreateLiveLinksFromClipboard>("XlsSource.ResourceUrl = " + xlsSource.ResourceUrl);
            Log.Info<XlsCreateLiveLinksFromClipboard>("XlsSource.Sheet = " + xlsSource.Sheet);
            Log.Info<XlsCreateLiveLinksFromClipboard>("XlsSource.Url = " + xlsSource.Url);
            Log.Info<XlsCreateLiveLinksFromClipboard>($"XlsSource.Valid = {xlsSource.Valid}");
            Log.Info<XlsCreateLiveLinksFromClipboard>("XlsSource.ValueUrl = " + xlsSource.ValueUrl);

            using (var app = new Windows.Xls.Internal.Interop.XlsApp(m_Log, ROTUsage.ExistsReadOnly, m_Feedback, null))
            {
                // The result of the walk is used here only for logging.
                var rot = app.WalkROT(string.Empty);
                foreach (var key in rot.Keys)
                {
                    Log.Info<XlsCreateLiveLinksFromClipboard>("ROT-XlsApp. = " + key);
                }

                // The sheet lookup runs only when the book was found, so msg holds the message of
                // whichever lookup failed.
                if (app.TryGetBook(xlsSource, out var book, out var msg) && book.TryGetSheet(sheetname, out var sheet, out msg))
                {
                    isSaved = book.IsSaved();
                    return true;
                }

                Log.Info<XlsCreateLiveLinksFromClipboard>("BookAndSheetExistInROT failed: " + msg);
                isSaved = false;
                return false;
            }
        }
                
        /// <summary>
        /// Accepts a data object only when it is non-null and offers both the "Link" and "XML
        /// Spreadsheet" formats. The checks inside the if block only add debug log lines and never
        /// change the result.
        /// </summary>
        public bool CanHandleDataObject(IDataObject dataObject)
        {
            bool canHandleDataObject = dataObject != null && dataObject.GetDataPresent(m_LinkDataFormat) && dataObject.GetDataPresent(m_SpreadsheetDataFormat);

            if (!canHandleDataObject)
            {
                if (dataObject == null)
                {
                    Log.Debug("DataObject is null.");
                    return canHandleDataObject;
                }

                if (!dataObject.GetDataPresent("ObjectLink"))
                {
                    Log.Debug("'ObjectLink' not present in DataObject.");
                }

                if (!dataObject.GetDataPresent(m_SpreadsheetDataFormat) && !dataObject.GetDataPresent("Csv"))
                {
                    Log.Debug(dataObject.GetDataPresent(m_SpreadsheetDataFormat) ? "Invalid Live Link: XML 'Csv' not present in DataObject." : "Invalid Live Link: XML 'Spreadsheet' not present in DataObject.");
                }
            }

            return canHandleDataObject;
        }

        /// <summary>
        /// Decodes the clipboard into a source. The "Link" stream yields path, file name, sheet and
        /// source cell, and the "XML Spreadsheet" stream yields the copied value, cell name and
        /// range scope. It returns false only when a format reports itself present but its data is
        /// not a MemoryStream. A file name that could not be resolved still returns true; the
        /// caller rejects an empty one and checks the workbook itself afterwards.
        /// </summary>
        private bool TryConvertToSource(IDataObject dataObject, out XlsSource source, out object value, out string msg)
        {
            value = null;

            // linkData only holds half of the source, but none of the values.
            var linkData = dataObject.GetData(m_LinkDataFormat) as MemoryStream;
            if (linkData == null)
            {
                msg = Messages.CreateLiveLinkFromClipboardFailedDataFormatNotFound();
                source = null;
                return false;
            }

            
            var linkDataReader = new XlsLiveLinkDataReader(linkData, Log);
            linkDataReader.Read();
            var path = linkDataReader.Path;
            var fileName = linkDataReader.FileName;
            var sheetName = linkDataReader.SheetName;
            var sourceCell = linkDataReader.SourceCell;

            // try path and filename
            if (!m_FileHandler.FileExists(fileName))
            {
                fileName = Path.Combine(path, fileName);
            }

            // The optional "Link Source" stream is scanned only when neither the bare nor the
            // combined name exists.
            if (!m_FileHandler.FileExists(fileName))
            {
                // storageData only holds the whole source string
                if (dataObject.GetDataPresent(m_LinkSourceDataFormat))
                {
                    var storageData = dataObject.GetData(m_LinkSourceDataFormat) as MemoryStream;
                    if (storageData == null)
                    {
                        msg = Messages.CreateLiveLinkFromClipboardFailedDataFormatNotFound();
                        source = null;
                        return false;
                    }

                    fileName = ReadFileNameFromLinkSourceData(storageData, fileName);
                }
            }

            // spreadsheetdata holds all needed data
            // [Filename][NUL][Cell][NUL][Content][NUL][Range]
            string range = null;
            string cell = null;
            // Without this format, value, cell and range stay null.
            if (dataObject.GetDataPresent(m_SpreadsheetDataFormat))
            {
                var spreadsheetData = dataObject.GetData(m_SpreadsheetDataFormat) as MemoryStream;
                if (spreadsheetData == null)
                {
                    msg = Messages.CreateLiveLinkFromClipboardFailedDataFormatNotFound();
                    source = null;
                    return false;
                }

                var spreadsheetReader = new XlsLiveLinkSourceDataReader(spreadsheetData, Log);
                spreadsheetReader.Read(sheetName);
                value = spreadsheetReader.CellValue;
                cell = spreadsheetReader.CellName;
                range = spreadsheetReader.Scope;
            }

            // Non-empty names go through GetUNCPath. An empty name is passed on unchanged, and the
            // caller reports it as a missing workbook name.
            if (!string.IsNullOrEmpty(fileName))
            {
                fileName = Vellalia.LiveLinks.Utilities.FileHelper.GetUNCPath(fileName);
            }

            // sourceCell comes from the link data, while cell and range come from the spreadsheet
            // data and may be null.
            source = new XlsSource(fileName, sheetName, sourceCell, cell, range);
            msg = null;
            return true;
        }

        /// <summary>
        /// Scans the NUL-separated segments of the "Link Source" stream until one names an existing
        /// file, and scans nothing if the passed-in filename already exists. Each segment drops
        /// replacement characters (U+FFFD, produced for undecodable bytes) and characters invalid
        /// in paths. On exit the name becomes a full path if the file exists, otherwise an empty
        /// string. After an IO or range error, the last value assigned is returned as is.
        /// </summary>
        private string ReadFileNameFromLinkSourceData(MemoryStream linkSourceStream, string filename)
        {
            using (var linkSourceReader = new StreamReader(linkSourceStream, true))
            {
                try
                {
                  while (!linkSourceReader.EndOfStream && (string.IsNullOrWhiteSpace(filename) || !Vellalia.LiveLinks.Utilities.FileHelper.FileExists(filename, 2000)))
                  {
                      var builder = new StringBuilder();
                      while (!linkSourceReader.EndOfStream && linkSourceReader.Peek() != '\0')
                      {
                          int read = linkSourceReader.Read();
                          if (read != '\uFFFD')
                          {
                              var c = Convert.ToChar(read);
                              if (IsValidFilePathCharacter(c))
                              {
                                  builder.Append(c);
                              }
                          }
                      }

                      // the separator is a NUL character and we need to remove it from the stream ...
                      linkSourceReader.Read();

                      filename = builder.ToString();
                  }

                    // The existence check repeats because the loop can also stop at end of stream
                    // with a name that does not exist.
                    filename = Vellalia.LiveLinks.Utilities.FileHelper.FileExists(filename, 2000) ? Path.GetFullPath(filename) : string.Empty;
                    Log.Debug<XlsCreateLiveLinksFromClipboard>("Source file of Live Link: changed to '" + filename + "'.");
                }
                catch (IOException e)
                {
                    Log.Fatal<XlsCreateLiveLinksFromClipboard>("Failed to get data from clipboard 'Link Source'.", e);
                }
                catch (ArgumentOutOfRangeException e)
                {
                    Log.Fatal<XlsCreateLiveLinksFromClipboard>("Failed to get data from clipboard 'Link Source'.", e);
                }
            }
            return filename;
        }
        /// <summary>
        /// Strips control characters and other characters that are invalid in paths, which can turn
        /// up in the binary link data.
        /// </summary>
        private bool IsValidFilePathCharacter(char c)
        {
            return !Path.GetInvalidPathChars().Contains(c);
        }

        /// <summary>
        /// Creates a link from the current clipboard. A true result can still come with a non-empty
        /// failureReason: that text is a warning about an unsaved workbook, not an error. Clipboard
        /// access errors (ExternalException) are caught by the outer handler and link-creation
        /// errors (LiveLinkException) by the inner one; both return false with the exception
        /// message.
        /// </summary>
        public bool TryCreateLiveLinkFromClipboard(out ILiveLink link, out string failureReason)
        {
            try
            {
                var dataObject = Clipboard.GetDataObject();

                if (!CanHandleDataObject(dataObject))
                {
                    // The raw "Link" data is logged, which records formats that are offered but
                    // not accepted.
                    if (dataObject != null && dataObject.GetDataPresent(m_LinkDataFormat))
                    {
                        Log.Info<XlsCreateLiveLinksFromClipboard>(string.Format("Could not create Live Link for clipboard format '{0}'.", dataObject.GetData(m_LinkDataFormat)));
                    }
                    failureReason = Messages.CouldNotCreateLiveLinkFromClipboardDueToUnknownDataFormatDisplayText();
                    link = null;
                    return false;
                }

            try
            {
                object value;
          
                if (!TryConvertToSource(dataObject, out var source, out value, out string msg))
                {
                  failureReason = Messages.CreateLiveLinkFromClipboardFailedDueTo(msg);
                  link = null;
                  return false;
                }

          // Reached when no file name could be resolved from the clipboard data.
          if (string.IsNullOrEmpty(source.Filename))
          {
            failureReason = Messages.XlsCreateLiveLinkFromClipboardFailedWorkbookNameEmpty(source.Sheet, source.Cell);
            link = null;
            return false;
          }

          // The workbook must be open with the sheet present before a link is created; the saved
          // state is kept for the warning below.
          if (!BookAndSheetExistInROT(source.Filename, source.Sheet, source.Cell, out var bookIsSaved))
          {
            // Paths that begin with an IP-based UNC host get a separate message without the
            // support address.
            if (StartsWithIpAddress(source))
            {
              failureReason = Messages.XlsCreateLiveLinkFromClipboardFailedSheetnameNotFoundDueToIPAddress(source.Filename, source.Sheet);
            }
            else
            {
              failureReason = Messages.XlsCreateLiveLinkFromClipboardFailedSheetnameNotFound(source.Filename, source.Sheet, m_SupportAddress);
            }
            link = null;
            return false;
          }

          failureReason = string.Empty;
          // All three formats are logged once the checks pass. A format that is absent or not a
          // MemoryStream logs as an empty string.
          Log.Info<XlsCreateLiveLinksFromClipboard>(string.Format("Clipboard Content:{3}{0}{3}{1}{3}{2}", GetClipboardContentAsString(dataObject.GetData(m_LinkDataFormat)), GetClipboardContentAsString(dataObject.GetData(m_LinkSourceDataFormat)), GetClipboardContentAsString(dataObject.GetData(m_SpreadsheetDataFormat)), Environment.NewLine));
          // The link updates on external change and is seeded with the value taken from the
          // spreadsheet data, which may be null.
          link = m_CreateLinks.FromSource(source, LiveLinkUpdateMethod.OnExternalChange, value);

          // The link still counts as created; only the reason text changes.
          if (!bookIsSaved)
          {
            failureReason = Messages.XlsCreateLiveLinkFromClipboardUnsavedExcel(source.ToString());
          }

          return true;
            }
            catch (LiveLinkException e)
            {
                failureReason = Messages.CreateLiveLinkFromClipboardFailedDueTo(e.Message);
                Log.Error<XlsCreateLiveLinksFromClipboard>(failureReason, e);
                link = null;
                return false;
            }
            }
            catch (ExternalException e)
            {
                failureReason = Messages.CreateLiveLinkFromClipboardFailedDueTo(e.Message);
                Log.Error<XlsCreateLiveLinksFromClipboard>(failureReason, e);
                link = null;
                return false;
            }

        }

    /// <summary>
    /// Matches names that start with two backslashes followed by four groups of one to three
    /// digits, each of the first three followed by one character, as in a share addressed by IP.
    /// </summary>
    private static bool StartsWithIpAddress(XlsSource source)
    {
      return Regex.IsMatch(source.Filename, $@"^\\\\(\d{{1,3}}.){{3}}\d{{1,3}}");
    }

    /// <summary>
    /// Reads a MemoryStream from its current position as text, with StreamReader's default UTF-8
    /// decoding and byte-order-mark detection. Any other object gives an empty string.
    /// </summary>
    private string GetClipboardContentAsString(object obj)
        {
            string result = string.Empty;
            var content = obj as MemoryStream;
            if (content != null)
            {
                result = new StreamReader(content).ReadToEnd();
            }
            return result;
        }

        /// <summary>
        /// Like CanHandleDataObject, but reads the clipboard itself and turns a clipboard access
        /// failure into false.
        /// </summary>
        public bool CanHandleClipboardContent()
        {
            try
            {
                return CanHandleDataObject(Clipboard.GetDataObject());
            }
            catch (ExternalException e)
            {
                Log.Error<XlsCreateLiveLinksFromClipboard>("Failed to access clipboard.", e);
                return false;
            }
        }
    }
}
