/*
 * Includes the string values its pattern matches, with all matching left to StringFilter. The
 * class only adds the XML element name include and constructors that pass pattern, mode and
 * comparison to the base.
 */
using System;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>
    /// A string filter including the values it matches (XML element <c>include</c>).
    /// </summary>
    [Serializable]
    [XmlRoot(XmlElementName, Namespace = XmlRuntimeSchema.Base.TargetNamespace, IsNullable = false)]
    public sealed class Include : StringFilter
    {
        /// <summary>
        /// Also serves as the XmlRoot element name.
        /// </summary>
        public const string XmlElementName = "include";

        /// <summary>
        /// XmlSerializer needs a parameterless constructor.
        /// </summary>
        public Include()
        {
        }

        public Include(string pattern)
            : base(pattern)
        {
        }

        public Include(string pattern, FilterMode mode)
            : base(pattern, mode)
        {
        }

        public Include(string pattern, FilterMode mode, FilterComparison comparison)
            : base(pattern, mode, comparison)
        {
        }
    }
}
