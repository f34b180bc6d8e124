/*
 * Parses only the opening of a hibernate-mapping document through IXmlSerializable.ReadXml, taking
 * the class name, the subclass flag and the extended class from the first element inside the root.
 * Import and filter-def files set IgnoreForOrdering and record no class. Writing is not supported,
 * and the Xml property is filled only by callers.
 */
#region Using Directives

using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Persistence.Internal.Resources;

#endregion

namespace Ixvivex.Persistence.Internal.Database
{
    #region NHibernateMapping

    /// <summary>
    /// Reads only the header of a mapping file: the first child element of hibernate-mapping
    /// decides the class name and whether it is a subclass.
    /// </summary>
    public sealed class NHibernateMapping : IXmlSerializable
    {
        #region Constants

        public const string XmlElementName = "hibernate-mapping";
        public const string XmlTypeName = "NHibernateMapping";
        public const string XmlClassName = "class";
        public const string XmlSubclassName = "subclass";
        public const string XmlJoinedSubclassName = "joined-subclass";
        public const string XmlUnionSubclassName = "union-subclass";
        public const string XmlImportName = "import";
        public const string XmlFilterDefinitionElementName = "filter-def";

        #endregion

        #region public Properties

        /// <summary>
        /// True only after ReadXml meets subclass, joined-subclass or union-subclass as the first
        /// child element.
        /// </summary>
        public bool Subclass { get; private set; }

        /// <summary>
        /// Comes from the extends attribute and is null when that attribute is absent, since
        /// GetAttribute returns null for a missing attribute.
        /// </summary>
        public string ExtendedClassTypeName { get; private set; }

        public string ClassTypeName { get; private set; }

        /// <summary>
        /// ReadXml never assigns this, so it holds mapping text only when a caller sets it.
        /// </summary>
        public string Xml { get; set; }

        public bool IgnoreForOrdering { get; set; }

        #endregion

        #region public Methods

        /// <summary>
        /// Returns null for import or filter-def files, since they leave ClassTypeName unset.
        /// </summary>
        public override string ToString()
        {
            return ClassTypeName;
        }

        public XmlSchema GetSchema()
        {
            throw new NotImplementedException();
        }

        public void ReadXml(XmlReader reader)
        {
            // Reset so reusing an instance does not keep an earlier import flag.
            IgnoreForOrdering = false;
            reader.MoveToContent();
            if (reader.IsStartElement(XmlElementName))
            {
                // An empty hibernate-mapping element leaves every property at its default.
                if (!reader.IsEmptyElement)
                {
                    reader.ReadStartElement(XmlElementName);
                    // The child is only inspected, not consumed: IsStartElement and GetAttribute
                    // leave the reader on the child's start tag.
                    if (reader.IsStartElement(XmlClassName))
                    {
                        ClassTypeName = reader.GetAttribute("name");
                    }
                    else if (reader.IsStartElement(XmlSubclassName) || reader.IsStartElement(XmlJoinedSubclassName) ||
                             reader.IsStartElement(XmlUnionSubclassName))
                    {
                        Subclass = true;
                        ClassTypeName = reader.GetAttribute("name");
                        ExtendedClassTypeName = reader.GetAttribute("extends");
                    }
                    else if (reader.IsStartElement(XmlImportName))
                    {
                        // Import-only files declare no class, so they are excluded from ordering.
                        IgnoreForOrdering = true;
                    }
                    else if (reader.IsStartElement(XmlFilterDefinitionElementName))
                    {
                        IgnoreForOrdering = true;
                    }
                    else
                    {
                        // Any other first child element, for example typedef, rejects the whole
                        // mapping.
                        throw new NotSupportedException(string.Format(Messages.ReadXmlNotSupported, XmlClassName, XmlSubclassName, XmlJoinedSubclassName, XmlUnionSubclassName, XmlImportName));
                    }
                }
            }
            else
            {
                // The root must be hibernate-mapping; the message names the element actually
                // found.
                throw new XmlException(string.Format(Messages.ReadXmlInvalidXml, reader.LocalName, XmlElementName));
            }
        }

        /// <summary>
        /// Instances can only be read; serializing one throws.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    #endregion
}
