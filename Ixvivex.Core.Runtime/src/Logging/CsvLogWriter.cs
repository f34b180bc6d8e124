/*
 * Writes diagnostic messages to a text file as quoted fields separated by semicolons, and accepts
 * every severity. A header row is written when the file is opened, and Dispose flushes and closes
 * the stream.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ixvivex.Core.Runtime.Logging
{
    public class CsvLogWriter : IDiagnosticLogWriter
    {
        private readonly StreamWriter m_StreamWriter;

        public CsvLogWriter(string fileName)
        {
            // File.CreateText creates the file or truncates an existing one, so each writer starts
            // from an empty file.
            m_StreamWriter = File.CreateText(fileName);
            WriteHeader(fileName);
        }

        private void WriteHeader(string fileName)
        {
            // The header goes in only when the file is missing or empty. Right after CreateText
            // has truncated it, the file exists with length zero, so the check passes.
            if (!File.Exists(fileName) || (new FileInfo(fileName).Length == 0))
            {
                m_StreamWriter.WriteLine(GetColumnHeader());
            }
        }

        public IEnumerable<Severity> Severities
        {
            get { return new[] { Severity.Debug, Severity.Detailed, Severity.Error, Severity.Fatal, Severity.Info, Severity.Warning }; }
        }

        public void WriteMessage(IDiagnosticMessage message)
        {
            m_StreamWriter.WriteLine(CreateLine(message));
        }

        public void Dispose()
        {
            m_StreamWriter.Flush();
            m_StreamWriter.Dispose();
        }

        private string CreateLine(IDiagnosticMessage message)
        {
            // References are joined with "# ", and double quotes become single quotes so that no
            // reference can close the quoted field early.
            var references = string.Join("# ", message.References.Select(x => x.ToString()).ToArray()).Replace("\"", "'");
            var details = message.Details == null ? string.Empty : message.Details.Replace("\"", "'");
            // Writes four quoted fields, each followed by a semicolon. For severity name Error,
            // identifier E1, and no details or references, the line is "Error";"E1";"";"";.
            return string.Format("\"{0}\";\"{1}\";\"{2}\";\"{3}\";", message.Code.Severity.Name, message.Code.Identifier, details, references);
        }

        private string GetColumnHeader()
        {
            return string.Join(";", new[]
            {
                "Severity",
                "Message",
                "Details",
                "References"
            });
        }
    }
}
