using System;
using System.Globalization;

namespace Ixvivex.Core.Runtime.CodeAnalysis
{
    /// <summary>
    /// Defines that the marked constructs have a stable implementation which is unlikely to change. They won't be deleted or their signature won't change in future versions of the API.
    /// </summary>	
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class StableAttribute : Attribute
    {
        private readonly string m_Hint;

        /// <summary>
        /// Uses an empty hint, so ToString gives "(Stable)".
        /// </summary>
        public StableAttribute()
            : this(string.Empty)
        {
        }

        public StableAttribute(string hint)
        {
            m_Hint = hint;
        }

        public string Hint
        {
            get { return m_Hint; }
        }

        public override string ToString()
        {
            // A non-empty hint replaces the default label. For example, "core" gives "(core)",
            // formatted with the invariant culture.
            if (!string.IsNullOrEmpty(Hint))
                return string.Format(CultureInfo.InvariantCulture, "({0})", Hint);

            return "(Stable)";
        }
    }
}
