/*
 * Parses link data, which the log messages name the clipboard format 'Link', into an application
 * name, file, path, sheet and source cell. Read takes the first five characters as the application
 * name. Only when they spell Excel does it read three null-separated blocks: one discarded, one
 * holding the location, and one holding the cell reference.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Utilities;

namespace Vellalia.LiveLinks.Windows.Forms.Xls
{
    class XlsLiveLinkDataReader
    {
        private readonly Stream m_Stream;
        private readonly ILog m_Log;
        /// <summary>
        /// Splits a location of the form path[file]sheet at the first '[' and the next ']'.
        /// C:\dir\[Book1.xls]Sheet1 gives path C:\dir\, file name Book1.xls and sheet name Sheet1.
        /// </summary>
        private static readonly Regex m_Regex = new Regex(@"(?<path>.*?)\[(?<fileName>.*?)\](?<sheetName>.*)");

        public XlsLiveLinkDataReader(Stream stream, ILog log)
        {
            m_Stream = stream;
            m_Log = log;
        }

        public string AppName { get; private set; }
        public string FileName { get; private set; }
        public string Path { get; private set; }
        public string SheetName { get; private set; }
        public string SourceCell { get; private set; }

        public bool Read()
        {
            // Disposing the reader also disposes the stream, so Read works once per instance.
            // Decoding uses the system default code page unless a byte order mark says otherwise.
            using (StreamReader reader = new StreamReader(m_Stream, Encoding.Default, true))
            {
                try
                {
                    //Read application name
                    var applicationName = new char[5];
                    reader.Read(applicationName, 0, 5);
                    AppName = new string(applicationName);
                    // For any other application name, Read still returns true and leaves every
                    // property except AppName null.
                    if (AppName == "Excel")
                    {
                        ReadNextDataBlock(reader);
                        var fileData = ReadNextDataBlock(reader);
                        var match = m_Regex.Match(fileData);
                        if (!match.Success)
                        {
                            m_Log.Fatal<XlsLiveLinkDataReader>($"Unknown location data format: '{fileData}'.");
                            return false;
                        }
                        SheetName = match.Groups["sheetName"].Value;
                        FileName = match.Groups["fileName"].Value;
                        Path = match.Groups["path"].Value;

                        var sourceCellData = ReadNextDataBlock(reader);
                        SourceCell = GetFirstCellIfCellRange(sourceCellData);
                        m_Log.Debug<XlsLiveLinkDataReader>($"New Live Link: file '{fileData}', sheet '{SheetName}, cell '{sourceCellData}, network path {Vellalia.LiveLinks.Utilities.FileHelper.GetUNCPath(sourceCellData)}'.");
                    }
                }
                catch (IOException ioe)
                {
                    // Only IOException and ArgumentOutOfRangeException turn into false; other
                    // exceptions leave Read.
                    m_Log.Fatal<XlsLiveLinkDataReader>("Failed to get data from clipboard 'Link'.", ioe);
                    return false;
                }
                catch (ArgumentOutOfRangeException aoe)
                {
                    m_Log.Fatal<XlsLiveLinkDataReader>("Failed to get data from clipboard 'Link'.", aoe);
                    return false;
                }
            }

            return true;
        }

        private string GetFirstCellIfCellRange(string sourceCell)
        {
            if (sourceCell.Contains(":"))
            {
                // A range keeps only the part before its first colon, so A1:B3 becomes A1 and a
                // warning is logged.
                var singleSourceCell = sourceCell.Substring(0, sourceCell.IndexOf(":", StringComparison.Ordinal));
                m_Log.Warn<XlsLiveLinkDataReader>($"New Live Link: range '{sourceCell}' changed to single cell reference '{singleSourceCell}'.");
                sourceCell = singleSourceCell;
            }

            return sourceCell;
        }

        private string ReadNextDataBlock(StreamReader reader)
        {
            //Null separated sections
            string fieldData = String.Empty;
            // Reads up to the next '\0' or the end of the stream.
            while (reader.Peek() > 0)
            {
                fieldData += Convert.ToChar(reader.Read());
            }

            // Consumes the '\0' that stopped the loop, so the next call starts on the following
            // block; at the end of the stream this Read just returns -1.
            reader.Read(); //ignore the separator char;
            return fieldData;
        }
    }
}
