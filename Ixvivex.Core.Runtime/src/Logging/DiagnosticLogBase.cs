/*
 * Funnels every Add overload into the one abstract AddCore that subclasses implement, turning each
 * kind of reference argument into an IEnumerable<ILogReference>. A null single reference or a null
 * sequence becomes the shared empty array. Strings and plain objects are wrapped in LogReference
 * through their text, and ILogReference items pass through as they are. GetLogWithReference and
 * GetLogWithReferences hand this log to a DiagnosticLogWithReferencesProxy instead of adding
 * anything themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvivex.Core.Runtime.Logging
{
    /// <summary>
    /// Normalises the many Add overloads so that AddCore always receives a non-null reference
    /// sequence.
    /// </summary>
    public abstract class DiagnosticLogBase : IDiagnosticLog
    {
        /// <summary>
        /// One shared empty array stands in for "no references", so no new array is allocated per
        /// call.
        /// </summary>
        private static readonly ILogReference[] m_EmptyReferences = new ILogReference[0];

        public abstract string Identifier { get; }

        /// <summary>
        /// The sequence passed here is never null from these overloads, but it may be the shared
        /// empty array, a new array, or a deferred LINQ query that reruns its filter and
        /// LogReference construction each time it is enumerated.
        /// </summary>
        protected abstract IDiagnosticMessage AddCore(ILogCode code, string details, IEnumerable<ILogReference> references);

        public IDiagnosticMessage Add(ILogCode code, string details)
        {
            return AddCore(code, details, m_EmptyReferences);
        }

        public IDiagnosticMessage Add(ILogCode code, string details, IEnumerable<ILogReference> references)
        {
            // Only a null sequence is replaced. A non-null sequence is passed on unchanged,
            // including any null entries in it, which this overload does not filter out.
            var actualReferences = references ?? m_EmptyReferences;
            return AddCore(code, details, actualReferences);
        }

        public IDiagnosticMessage Add(ILogCode code, string details, ILogReference reference)
        {
            // A null reference gives the empty array; otherwise a new one-element array wraps it.
            var actualReferences = reference == null ? m_EmptyReferences : new[] { reference };
            return AddCore(code, details, actualReferences);
        }

        [Obsolete]
        public IDiagnosticMessage Add(ILogCode code, string details, string reference)
        {
            // A string literal argument binds to this overload rather than the object overload,
            // because string is the more specific parameter type.
            var actualReferences = (reference == null) ? m_EmptyReferences : new ILogReference[] { new LogReference(reference) };
            return AddCore(code, details, actualReferences);
        }

        [Obsolete]
        public IDiagnosticMessage Add(ILogCode code, string details, IEnumerable<string> references)
        {
            // Null entries are dropped; the sequence stays lazy until the message copies it.
            var actualReferences = (references != null)
                                       ? references.Where(x => x != null).Select<string, ILogReference>(r => new LogReference(r))
                                       : m_EmptyReferences;
            return AddCore(code, details, actualReferences);
        }

        [Obsolete]
        public IDiagnosticMessage Add(ILogCode code, string details, IEnumerable<object> references)
        {
            // Items that already implement ILogReference pass through unchanged; any other item is
            // wrapped by its ToString text, so an int 42 becomes LogReference("42").
            var actualReferences = (references == null)
                                      ? m_EmptyReferences
                                      : references.Where(x => x != null).Select(r => (r is ILogReference) ? (ILogReference)r : new LogReference(r.ToString()));
            return AddCore(code, details, actualReferences);
        }

        public IDiagnosticMessage Add(ILogCode code, string details, object reference)
        {
            // There is no ILogReference check here, so an ILogReference held in an object-typed
            // variable is wrapped by its ToString text instead of being passed through.
            var actualReferences = (reference == null) ? m_EmptyReferences : new ILogReference[] { new LogReference(reference.ToString()) };
            return AddCore(code, details, actualReferences);
        }

        public IDiagnosticLog GetLogWithReferences(IEnumerable<ILogReference> references)
        {
            // The proxy prepends the given references to every message added through it.
            return new DiagnosticLogWithReferencesProxy(this, references);
        }

        public IDiagnosticLog GetLogWithReference(ILogReference reference)
        {
            // A null reference becomes a one-element array holding null, not the empty array that
            // Add uses for null.
            return GetLogWithReferences(new[] { reference });
        }
    }
}
