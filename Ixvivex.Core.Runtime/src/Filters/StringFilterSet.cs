using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Utilities.Converter;
using Ixvivex.Core.Runtime.Xml.Serialization;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>Represents a set of included and excluded string filters.</summary>
    [Serializable]
    [XmlRoot(XmlElementName,
        DataType = XmlTypeName,
        Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd",
        IsNullable = false)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class StringFilterSet : XmlSerializable, IIncludeExcludeFilterSet<string>
    {
        #region Constants

        /// <summary>XML type name: 'StringFilterSet'.</summary>
        public const string XmlTypeName = "StringFilterSet";

        /// <summary>XML element name: 'filters'.</summary>
        public const string XmlElementName = "filters";

        #endregion

        #region Fields
        /// <summary>The include filters contained by this <see cref="StringFilterSet"/>.</summary>
        private List<Include> m_Includes;

        /// <summary>The exclude filters contained by this <see cref="StringFilterSet"/>.</summary>
        private List<Exclude> m_Excludes;

        /// <summary>
        /// A shared empty array returned when a list was never created, so reading through the
        /// interface allocates no list.
        /// </summary>
        private IFilter<string>[] m_EmptyFilter = new IFilter<string>[0];

        #endregion

        #region Properties

        /// <summary>The include filters of this set.</summary>
        [TypeConverter(typeof(CollectionConverter<Include>))]
        public ICollection<Include> Includes
        {
            // Created lazily on first access, so even reading Includes creates the list.
            get { return m_Includes ?? (m_Includes = new List<Include>()); }
        }

        /// <summary>Will include the given pattern.</summary>
        /// <param name="pattern">The given pattern to include.</param>
        public virtual void Include(string pattern)
        {
            Includes.Add(new Include(pattern));
        }

        /// <summary>Will include the given pattern.</summary>
        /// <param name="pattern">The given pattern to include.</param>
        /// <param name="mode">The mode to include.</param>
        public virtual void Include(string pattern, FilterMode mode)
        {
            Includes.Add(new Include(pattern, mode));
        }

        /// <summary>Will include the given pattern.</summary>
        /// <param name="pattern">The given pattern to include.</param>
        /// <param name="comparison">The comparison to include.</param>
        public virtual void Include(string pattern, FilterComparison comparison)
        {
            // Without a mode, the wildcard mode is used, matching the StringFilter default.
            Includes.Add(new Include(pattern, FilterMode.Wildcard, comparison));
        }

        /// <summary>Will include the given pattern.</summary>
        /// <param name="pattern">The given pattern to include.</param>
        /// <param name="mode">The mode to include.</param>
        /// <param name="comparison">The comparison to include.</param>
        public virtual void Include(string pattern, FilterMode mode, FilterComparison comparison)
        {
            Includes.Add(new Include(pattern, mode, comparison));
        }

        /// <summary>The exclude filters of this set.</summary> 
        [TypeConverter(typeof(CollectionConverter<Exclude>))]
        public ICollection<Exclude> Excludes
        {
            get { return m_Excludes ?? (m_Excludes = new List<Exclude>()); }
        }

        /// <summary>Will exclude the given pattern.</summary>
        /// <param name="pattern">The given pattern to exclude.</param>
        public virtual void Exclude(string pattern)
        {
            Excludes.Add(new Exclude(pattern));
        }

        /// <summary>Will exclude the given pattern.</summary>
        /// <param name="pattern">The given pattern to exclude.</param>
        /// <param name="mode">The mode to exclude.</param>
        public virtual void Exclude(string pattern, FilterMode mode)
        {
            Excludes.Add(new Exclude(pattern, mode));
        }

        /// <summary>Will exclude the given pattern.</summary>
        /// <param name="pattern">The given pattern to exclude.</param>
        /// <param name="comparison">The comparison to exclude.</param>
        public virtual void Exclude(string pattern, FilterComparison comparison)
        {
            // Without a mode, the wildcard mode is used, matching the StringFilter default.
            Excludes.Add(new Exclude(pattern, FilterMode.Wildcard, comparison));
        }

        /// <summary>Will exclude the given pattern.</summary>
        /// <param name="pattern">The given pattern to exclude.</param>
        /// <param name="mode">The mode to exclude.</param>
        /// <param name="comparison">The comparison to exclude.</param>
        public virtual void Exclude(string pattern, FilterMode mode, FilterComparison comparison)
        {
            Excludes.Add(new Exclude(pattern, mode, comparison));
        }

        /// <summary>Whether or not to include the given filter by default.</summary>
        private bool m_PositiveIncludeByDefault = true;

        /// <summary>Indicates whether <see cref="Includes"/> should be used as a default,
        /// or if nothing should be included by default.</summary> 
        [ReadOnly(true)]
        public Boolean PositiveIncludeByDefault
        {
            get
            {
                return m_PositiveIncludeByDefault;
            }
            set
            {
                m_PositiveIncludeByDefault = value;
            }
        }

        IEnumerable<IFilter<string>> IIncludeExcludeFilterSet<string>.Includes
        {
            // Hands out a snapshot copy, so callers cannot change the set through the interface.
            get { return m_Includes == null ? m_EmptyFilter : m_Includes.ToArray(); }
        }

        IEnumerable<IFilter<string>> IIncludeExcludeFilterSet<string>.Excludes
        {
            // Hands out a snapshot copy, so callers cannot change the set through the interface.
            get { return m_Excludes == null ? m_EmptyFilter : m_Excludes.ToArray(); }
        }

        #endregion

        /// <summary>
        /// Determines whether the filter works with the given type.
        /// </summary>
        /// <param name="type">The type to check.</param>
        /// <returns>True if the filter works with the given type, False otherwise.</returns>
        public bool CanFilter(Type type)
        {
            return typeof(string).IsAssignableFrom(type);
        }

        /// <summary>Determines if the given object meets a set of criteria.</summary>
        /// <param name="obj">The given object to test against.</param>
        /// <returns>True if the object passes the criteria tests, False otherwise.</returns>
        public bool MeetsCriteria(string obj)
        {
            // With no includes the default decides; otherwise only matching includes let a value
            // in.
            var returnValue = (m_Includes == null || m_Includes.Count == 0) && PositiveIncludeByDefault;

            // Any single matching include is enough to admit the value.
            foreach (var includeFilter in Includes)
            {
                if (includeFilter.MeetsCriteria(obj))
                {
                    returnValue = true;
                    break;
                }
            }

            // Excludes are checked after includes and win over them, e.g. include "*.dll" and
            // exclude "Test*" reject "Test.dll".
            foreach (var excludeFilter in Excludes)
            {
                if (excludeFilter.MeetsCriteria(obj))
                {
                    returnValue = false;
                    break;
                }
            }

            return returnValue;
        }
        /// <summary>Allows for custom reading of element attributes.</summary>
        /// <param name="reader">The reader to read with.</param>
        protected override void ReadXmlAttributes(XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            // Overwrites the field initializer of true with whatever the helper returns when the
            // attribute is missing.
            PositiveIncludeByDefault = XmlUtils.ReadAttributeAsBoolean(reader, "positiveInclude");
        }

        /// <summary>Allows for custom reading of XML elements.</summary>
        /// <param name="reader">The reader to read with.</param>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            // Loops until no more child start elements remain; each ReadXml call must consume its
            // element, or the same element is read again.
            while (reader.IsStartElement())
            {
                if (reader.IsStartElement("include"))
                {
                    var include = new Include();
                    include.ReadXml(reader);
                    Includes.Add(include);
                }
                else if (reader.IsStartElement("exclude"))
                {
                    var exclude = new Exclude();
                    exclude.ReadXml(reader);
                    Excludes.Add(exclude);
                }
                else
                {
                    // Anything other than include or exclude aborts the whole read instead of
                    // being skipped.
                    throw new PlatformConfigurationException("Unknown XML element: " + reader.Name);
                }
            }
        }

        /// <summary>Allows for custom writing of element attributes.</summary>
        /// <param name="writer">The writer to write with.</param>
        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            XmlUtils.WriteAttribute(writer, "positiveInclude", PositiveIncludeByDefault);
        }

        /// <summary>Allows for custom writing of XML elements.</summary>
        /// <param name="writer">The writer to write with.</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // Checks the field rather than the property so that writing does not create empty
            // lists.
            if (m_Includes != null)
            {
                foreach (var include in Includes)
                {
                    // All includes are written before all excludes, so the original interleaving
                    // is not kept across a round trip.
                    XmlUtils.WriteElement(writer, "include", include);
                }
            }

            if (m_Excludes != null)
            {
                foreach (var exclude in Excludes)
                {
                    XmlUtils.WriteElement(writer, "exclude", exclude);
                }
            }
        }

        /// <summary>See <see cref="M:XmlSerializable.GetXmlSchemaNamespace()"/></summary>
        protected override string GetXmlSchemaNamespace()
        {
            // Must stay equal to the namespace in the XmlRoot attribute on this class.
            return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        }

        /// <summary>See <see cref="M:XmlSerializable.GetXmlTypeName()"/></summary>
        protected override string GetXmlTypeName()
        {
            return XmlTypeName;
        }

        /// <summary>See <see cref="M:XmlSerializable.GetXmlElementName()"/></summary>
        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }
    }
}
