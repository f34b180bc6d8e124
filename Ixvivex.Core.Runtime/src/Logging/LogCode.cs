/*
 * Pairs an identifier with a severity, plus an optional context that defaults to an empty string.
 * None of the three can change after construction.
 */
namespace Ixvivex.Core.Runtime.Logging
{
    public sealed class LogCode : ILogCode
    {
        private readonly string m_Identifier;
        private readonly Severity m_Severity;
        private readonly string m_Context;

        public LogCode(string identifier, Severity severity)
            : this(identifier, severity, string.Empty) { }

        public LogCode(string identifier, Severity severity, string context)
        {
            m_Identifier = identifier;
            m_Severity = severity;
            m_Context = context;
        }

        public string Identifier
        {
            get { return m_Identifier; }
        }

        public Severity Severity
        {
            get { return m_Severity; }
        }

        public string Context
        {
            get { return m_Context; }
        }

        public override string ToString()
        {
            // Pads the severity text to at least six characters before the colon, so codes line up
            // in plain text. A severity written as Info gives "Info  :" followed by the
            // identifier.
            return m_Severity.ToString().PadRight(6, ' ') + ':' + Identifier;
        }
    }
}
