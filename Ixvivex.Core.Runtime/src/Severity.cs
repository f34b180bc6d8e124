/*
 * Defines named severity levels as shared instances, where a lower Level means more severe. Fatal
 * is 0, Error 10, Warning 100, Info 1000, Detailed 10000, Debug 100000 and Question 1000000.
 * Callers can also create their own severities with any id, name and level.
 */
using Ixvivex.Core.Runtime.Resources;

namespace Ixvivex.Core.Runtime {

    /// <summary>
    /// Defines the severity of some information.
    /// </summary>
    public sealed class Severity {
        
        /// <summary>
        /// A user question.
        /// </summary>
        public static Severity Question {
            get { return m_Question; }
        }

        /// <summary>
        /// Debugging information.
        /// </summary>
        public static Severity Debug {
            get { return m_Debug; }
        }

        /// <summary>
        /// Detailed information.
        /// </summary>
        public static Severity Detailed {
            get { return m_Detailed; }
        }

        /// <summary>
        /// Informative display information.
        /// </summary>
        public static Severity Info {
            get { return m_Info; }
        }

        /// <summary>
        /// A non-critical problem that occurred.
        /// </summary>
        public static Severity Warning {
            get { return m_Warning; }
        }

        /// <summary>
        /// An unintentional problem that occurred.
        /// </summary>
        public static Severity Error {
            get { return m_Error; }
        }

        /// <summary>
        /// A fatal problem that occurred (most severe).
        /// </summary>
        public static Severity Fatal {
            get { return m_Fatal; }
        }

        /// <summary>
        /// Equality is by reference, so two instances with the same level are different objects,
        /// though HasEqualOrWorseLevelThan treats their levels as equal.
        /// </summary>
        public Severity( string id, string name, int level ) {
            m_Id = id;
            m_Name = name;
            m_Level = level;
        }

        public string Name {
            get { return m_Name; }
        }

        public string Id {
            get { return m_Id; }
        }

        public int Level {
            get { return m_Level; }
        }

        public override string ToString() {
            return Name;
        }

        /// <summary>
        /// True when this is at least as severe as other. For example, Error (10) against Warning
        /// (100) gives true, and Warning against Error gives false.
        /// </summary>
        public bool HasEqualOrWorseLevelThan( Severity other ) {
            return Level <= other.Level;
        }

        #region Fields

        private const int m_QuestionLevel = 1000000;
        private const int m_DebugLevel = 100000;
        private const int m_DetailedLevel = 10000;
        private const int m_InfoLevel = 1000;
        private const int m_WarningLevel = 100;
        private const int m_ErrorLevel = 10;
        private const int m_FatalLevel = 0;
        private readonly string m_Name;
        private readonly string m_Id;
        private readonly int m_Level;

        /// <summary>
        /// Name and ToString come from the message resources, while Id is a fixed lowercase key.
        /// </summary>
        private static readonly Severity m_Debug = new Severity( "debug", Messages.DebugSeverity, m_DebugLevel );
        private static readonly Severity m_Detailed = new Severity( "detailed", Messages.DetailedSeverity, m_DetailedLevel );
        private static readonly Severity m_Info = new Severity( "info", Messages.InfoSeverity, m_InfoLevel );
        private static readonly Severity m_Warning = new Severity( "warning", Messages.WarningSeverity, m_WarningLevel );
        private static readonly Severity m_Error = new Severity( "error", Messages.ErrorSeverity, m_ErrorLevel );
        private static readonly Severity m_Fatal = new Severity( "fatal", Messages.FatalSeverity, m_FatalLevel );

        /// <summary>
        /// Question has the highest number, so it ranks as less severe than Debug.
        /// </summary>
        private static readonly Severity m_Question = new Severity( "question", Messages.QuestionSeverity, m_QuestionLevel );

        #endregion
    }
}
