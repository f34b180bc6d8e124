/*
 * Holds one diagnostic entry: its log code, running index, local creation time, details text and
 * references. References passed in are copied into a new list. When none are given, the property
 * returns a shared empty array instead of null.
 */
using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Logging
{
    internal sealed class DiagnosticMessage : IDiagnosticMessage
    {
        private static readonly ILogReference[] m_EmptyReferences = new ILogReference[0];
        private readonly ILogCode m_Code;
        private readonly int m_Index;
        private readonly IEnumerable<ILogReference> m_LazyReferences;
        private readonly DateTime m_TimeStamp;
        private string m_Details = string.Empty;

        public DiagnosticMessage(ILogCode logCode, int index)
        {
            m_Code = logCode;
            m_Index = index;
            m_TimeStamp = DateTime.Now;
        }

        public DiagnosticMessage(ILogCode logCode, int index, IEnumerable<ILogReference> references)
            : this(logCode, index)
        {
            // The list constructor throws on a null sequence. The copy keeps later changes to the
            // caller's collection out of the message.
            m_LazyReferences = new List<ILogReference>(references);
        }

        public ILogCode Code
        {
            get { return m_Code; }
        }

        public int Index
        {
            get { return m_Index; }
        }

        public IEnumerable<ILogReference> References
        {
            get { return m_LazyReferences ?? m_EmptyReferences; }
        }

        public string Details
        {
            get { return m_Details; }
            // Details starts as an empty string and can never become null, because setting null
            // throws.
            set { m_Details = value ?? throw new ArgumentNullException("value"); }
        }

        public DateTime TimeStamp
        {
            get { return m_TimeStamp; }
        }
    }
}
