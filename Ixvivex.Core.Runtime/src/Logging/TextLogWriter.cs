/*
 * Writes diagnostic messages as plain text to a file, which is created or overwritten on
 * construction and kept open until Dispose flushes and closes it. It declares all six listed
 * severities as accepted. Each message gets a blank line, a header line, an optional indented
 * details line and one line per non-empty reference.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ixvivex.Core.Runtime.Logging
{
  public class TextLogWriter : IDiagnosticLogWriter, IDisposable
  {
    private readonly StreamWriter m_StreamWriter;
    private const string m_Blank = " ";
    private const string m_Divider = "   # ";

    public TextLogWriter(string fileName)
    {
      m_StreamWriter = File.CreateText(fileName);
    }

    public IEnumerable<Severity> Severities
    {
      get
      {
        return new[] {Severity.Debug, Severity.Detailed, Severity.Error, Severity.Fatal, Severity.Info, Severity.Warning};
      }
    }

    public void WriteMessage(IDiagnosticMessage message)
    {
      m_StreamWriter.WriteLine();
      // The format indices are reordered, so the line reads index, then time, then code, for
      // example [00000042] - 14:03:05 - SomeCode. D8 pads the index to eight digits, and the time
      // follows the current culture.
      m_StreamWriter.WriteLine("[{0}] - {2} - {1}", message.Index.ToString("D8"), message.Code.Identifier, message.TimeStamp.ToLongTimeString());
      if (!String.IsNullOrEmpty(message.Details))
      {
        m_StreamWriter.WriteLine("   " + message.Details);
      }
      foreach (ILogReference reference in message.References)
      {
        // The divider opens the first part that is present and single blanks separate later parts,
        // giving for example    # [Group] text (id). A reference whose parts are all empty writes
        // nothing, not even a newline.
        var prevDividerOrBlankString = m_Divider;
        if (!String.IsNullOrEmpty(reference.Group))
        {
          m_StreamWriter.Write(String.Format("{0}[{1}]", prevDividerOrBlankString, reference.Group));
          prevDividerOrBlankString = m_Blank;
        }
        if (!String.IsNullOrEmpty(reference.LogReferenceText))
        {
          m_StreamWriter.Write(String.Format("{0}{1}", prevDividerOrBlankString, reference.LogReferenceText));
          prevDividerOrBlankString = m_Blank;
        }
        if (!String.IsNullOrEmpty(reference.LogReferenceIdentifier))
        {
          m_StreamWriter.Write(String.Format("{0}({1})", prevDividerOrBlankString, reference.LogReferenceIdentifier));
          prevDividerOrBlankString = m_Blank;
        }
        // A blank marker means at least one part was written, so only then is the line ended.
        if (prevDividerOrBlankString == m_Blank)
        {
          m_StreamWriter.WriteLine();
        }
      }
    }

    public void Dispose()
    {
      m_StreamWriter.Flush();
      m_StreamWriter.Dispose();
    }
  }
}
