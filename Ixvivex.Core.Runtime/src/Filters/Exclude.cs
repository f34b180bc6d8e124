/*
 * Excludes the string values its pattern matches, with all matching left to StringFilter. The
 * class only adds the XML element name exclude and constructors that pass pattern, mode and
 * comparison to the base.
 */
using System;
using System.Xml.Serialization;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>
    /// A string filter excluding the values it matches (XML element <c>exclude</c>).
    /// </summary>
    [Serializable]
    [XmlRoot(XmlElementName, Namespace = XmlRuntimeSchema.Base.TargetNamespace, IsNullable = false)]
    public sealed class Exclude : StringFilter
    {
        /// <summary>
        /// Also serves as the XmlRoot element name.
        /// </summary>
        public const string XmlElementName = "exclude";

        /// <summary>
        /// XmlSerializer needs a parameterless constructor.
        /// </summary>
        public Exclude()
        {
        }

        public Exclude(string pattern)
            : base(pattern)
        {
        }

        public Exclude(string pattern, FilterMode mode)
            : base(pattern, mode)
        {
        }

        public Exclude(string pattern, FilterMode mode, FilterComparison comparison)
            : base(pattern, mode, comparison)
        {
        }
    }
}
