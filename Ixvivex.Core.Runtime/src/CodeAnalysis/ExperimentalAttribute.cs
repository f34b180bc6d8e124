using System;
using System.ComponentModel;
using System.Globalization;

namespace Ixvivex.Core.Runtime.CodeAnalysis
{
    /// <summary>
    /// Defines that the marked constructs are still experimental and have still no definitive status.
    /// They might be changed or even deleted from future versions of Platform API.
    /// </summary>
    [Localizable(false)]
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class ExperimentalAttribute : Attribute
    {
        private readonly string m_Hint;
       
        /// <summary>
        /// Uses an empty hint, so ToString gives "(Experimental)".
        /// </summary>
        public ExperimentalAttribute()
            : this(string.Empty)
        {
        }

        public ExperimentalAttribute(string hint)
        {
            m_Hint = hint;
        }

        public string Hint
        {
            get { return m_Hint; }
        }

        public override string ToString()
        {
            // A non-empty hint replaces the default label. For example, "Needs review." gives
            // "(Needs review.)", formatted with the invariant culture.
            if (!string.IsNullOrEmpty(Hint))
                return string.Format(CultureInfo.InvariantCulture, "({0})", Hint);

            return "(Experimental)";
        }
    }
}
