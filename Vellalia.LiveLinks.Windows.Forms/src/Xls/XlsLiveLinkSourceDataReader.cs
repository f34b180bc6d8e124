/*
 * Reads the cell value and cell name from what the log messages call XML Spreadsheet data in a
 * stream. Read loads the text up to the first '\0', or to the end, as an XML document. It takes
 * the value from the first Data element and the name from the first NamedCell element. Scope is
 * set to the given sheet name when a matching named range sits under the worksheet's Names.
 * Properties that are not found stay null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Vellalia.Core.Logging;

namespace Vellalia.LiveLinks.Windows.Forms.Xls
{
    class XlsLiveLinkSourceDataReader
    {
        private readonly Stream m_Stream;
        private readonly ILog m_Log;

        public XlsLiveLinkSourceDataReader(Stream stream, ILog log)
        {
            m_Stream = stream;
            m_Log = log;
        }

        public object CellValue { get; private set; }
        public string CellName { get; private set; }
        public string Scope { get; private set; }

        public void Read(string sheetName)
        {
            // Disposing the reader also disposes the stream. An IOException or XmlException, which
            // LoadXml throws for empty or malformed text, is logged, and the properties stay as
            // far as they were set.
            using (StreamReader reader = new StreamReader(m_Stream, true))
            {
                try
                {
                    var document = LoadXmlDocument(reader, out var nsm);
                    if (document.DocumentElement != null)
                    {
                        CellValue = ReadCellValue(document, nsm);

                        const string xpath = "ss:Worksheet/ss:Table/ss:Row/ss:Cell/ss:NamedCell";
                        var namedCellNode = document.DocumentElement.SelectSingleNode(xpath, nsm);
                        // GetNamedItem matches the qualified name, so the attribute is found only
                        // when the document itself uses the ss prefix. The XPath queries instead
                        // resolve ss through the namespace manager.
                        if (namedCellNode != null && namedCellNode.Attributes != null && namedCellNode.Attributes.GetNamedItem("ss:Name") != null)
                        {
                            CellName = namedCellNode.Attributes.GetNamedItem("ss:Name").Value;
                            var namedRange = document.DocumentElement.SelectSingleNode($"ss:Worksheet/ss:Names/ss:NamedRange[@ss:Name='{CellName}']", nsm);
                            if (namedRange != null)
                                Scope = sheetName;

                            m_Log.Debug<XlsLiveLinkSourceDataReader>($"New Live Link: named cell parsed from XML Spreadsheet data: '{CellName}', scope '{Scope}'.");
                        }
                    }
                }
                catch (IOException exception)
                {
                    m_Log.Fatal<XlsLiveLinkSourceDataReader>("Failed to get data from clipboard 'XML Spreadsheet'.", exception);
                }
                catch (XmlException xe)
                {
                    m_Log.Fatal<XlsLiveLinkSourceDataReader>("Failed to get data from clipboard 'XML Spreadsheet'.", xe);
                }
            }
        }

        private object ReadCellValue(XmlDocument document, XmlNamespaceManager nsm)
        {
            object result = null;
            const string cellXPath = "ss:Worksheet/ss:Table/ss:Row/ss:Cell/ss:Data";
            var dataNode = document.DocumentElement.SelectSingleNode(cellXPath, nsm);
            if (dataNode != null && dataNode.Attributes != null)
            {
                if (dataNode.Attributes.GetNamedItem("ss:Type") != null && dataNode.Attributes.GetNamedItem("ss:Type").Value == "Number")
                {
                    var numberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = "." };
                    result = Convert.ToDouble(dataNode.InnerText, numberFormatInfo);
                }
                else
                {
                    result = dataNode.InnerText;
                }

                m_Log.Debug<XlsLiveLinkSourceDataReader>($"New Live Link: value parsed from XML Spreadsheet data: '{result}'.");
            }

            return result;
        }

        private XmlDocument LoadXmlDocument(StreamReader reader, out XmlNamespaceManager nsm)
        {
            var document = new XmlDocument();
            // With no resolver, external DTDs and entities that the text refers to are not
            // fetched.
            document.XmlResolver = null;
            nsm = new XmlNamespaceManager(document.NameTable);
            nsm.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");

            // Only the first block is used; anything after the first '\0' is left unread.
            string fieldData = ReadDataBlock(reader);
            document.LoadXml(fieldData);
            return document;
        }

        private string ReadDataBlock(StreamReader reader)
        {
            var fieldData = string.Empty;
            // Reads up to the first '\0' or the end of the stream.
            while (reader.Peek() > 0)
            {
                fieldData += Convert.ToChar(reader.Read());
            }

            return fieldData;
        }
    }
}
