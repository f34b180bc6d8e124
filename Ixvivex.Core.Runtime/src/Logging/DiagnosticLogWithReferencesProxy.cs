/*
 * Wraps another diagnostic log so that every message added through it carries a fixed set of
 * references ahead of the caller's own. The parent's identifier is reported as its own.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.Core.Runtime.Logging
{
    internal sealed class DiagnosticLogWithReferencesProxy : DiagnosticLogBase
    {
        private readonly IDiagnosticLog m_Parent;
        private readonly ILogReference[] m_FixedReferences;

        public DiagnosticLogWithReferencesProxy(IDiagnosticLog parent, IEnumerable<ILogReference> fixedReferences)
        {
            m_Parent = parent;
            // Copied once, so later changes to the passed sequence do not reach new messages.
            m_FixedReferences = fixedReferences.ToArray();
        }

        public override string Identifier { get { return m_Parent.Identifier; } }

        protected override IDiagnosticMessage AddCore(ILogCode code, string details, IEnumerable<ILogReference> references)
        {
            // Fixed references come first, then the caller's. With fixed [A] and call references
            // [B], the parent receives A, B.
            return m_Parent.Add(code, details, m_FixedReferences.Concat(references));
        }
    }
}
