/*
 * Reads an actionSet element from bundle XML into a flat list of action configurations and a list
 * of functional action group configurations, along with the set's id, name and description.
 * ReadXml walks the children in one loop. SafeReadActionTarget turns a wrapper element
 * (workbenchActions, partActions or objectActions) into a target id. Every action or
 * functionalActionGroup that follows is created with that target, given the declaring extension
 * and asked to read itself. The declaring extension is write-once through Configure and must be
 * set before ReadXml, because the children receive whatever value the field holds at read time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Internal.Resources;

namespace Ixvivex.UI.Internal.Actions
{
    /// <summary>
    /// Member of a <see> <cref>IContributionStore</cref> </see> that holds an arbitrary number of <see cref="ActionConfiguration" />s.
    /// </summary>
    [Serializable]
    [XmlRoot(XmlElementName, Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
    [Experimental("Needs review and refactoring.")]
    public class ActionSet : IConfigurationElement, IRuntimePart, IIdentifiable<string>, IXmlSerializable
    {
        /// <summary>
        /// Xml serialization related constant.
        /// </summary>
        public const string XmlElementName = "actionSet";
        /// <summary>
        /// Xml serialization related constant.
        /// </summary>
        public const string XmlSchemaFilename = "ActionSet.xsd";

        /// <summary>
        /// Flat list of every action read, including the members of functional groups, which
        /// ReadXml adds here as well as to their group.
        /// </summary>
        private readonly List<ActionConfiguration> m_Configurations = new List<ActionConfiguration>();
        /// <summary>
        /// Group configurations in document order; each group's actions also appear in
        /// m_Configurations.
        /// </summary>
        private readonly List<FunctionalActionGroupConfiguration> m_FunctionalActionGroupConfigurations = new List<FunctionalActionGroupConfiguration>();

        /// <summary>
        /// Name, description and id start empty, so an unread set reports empty strings. The id
        /// stays empty unless the id constructor or a non-empty id attribute sets it.
        /// </summary>
        private string m_Name = string.Empty;
        private string m_Description = string.Empty;
        private string m_Id = string.Empty;

        /// <summary>
        /// Set at most once through Configure; null until then, and passed to every child
        /// configuration created in ReadXml.
        /// </summary>
        private IExtension m_DeclaringExtension;

        /// <summary>
        /// Only used for serialization purpose.
        /// </summary>
        public ActionSet()
        {
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="id">Unique id for this set.</param>
        public ActionSet(string id) : this()
        {
            // Null or empty ids are rejected here; the parameterless constructor instead leaves
            // the id empty for ReadXml to fill.
            if (string.IsNullOrEmpty(id))
            {
                throw new StringArgumentException("id");
            }

            m_Id = id;
        }

        /// <summary>
        /// List of all actions contained in this element.
        /// </summary>
        public IList<ActionConfiguration> Configurations
        {
            get { return m_Configurations; }
        }

        /// <summary>
        /// List of all functional actions groups configured on this set.
        /// </summary>
        internal IList<FunctionalActionGroupConfiguration> FunctionalActionGroups
        {
            get { return m_FunctionalActionGroupConfigurations; }
        }

        /// <summary>
        /// Name of this set.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Description of this set.
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            throw new NotImplementedException(Messages.NotImplementedBecauseOfSchemaContributionViaExtension);
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Anything other than an actionSet start element at the current content is ignored and
            // nothing is read.
            if (reader.IsStartElement(XmlElementName))
            {
                // A self-closing actionSet is rejected rather than read as an empty set.
                if (reader.IsEmptyElement)
                {
                    throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture,
                        "Invalid XML Element found: <{0}> cannot be an empty element. (<{0}/>)", XmlElementName));
                }

                // A missing or empty id attribute keeps the id given to the constructor.
                if (!string.IsNullOrEmpty(reader.GetAttribute("id")))
                {
                    m_Id = reader.GetAttribute("id");
                }

                // Depth is taken before entering the element, and the loop runs only while the
                // next start element is deeper, that is, inside actionSet.
                int rootDepth = reader.Depth;
                reader.ReadStartElement(XmlElementName);
                // Loop over all available elements within the root element
                while (reader.IsStartElement() && reader.Depth > rootDepth)
                {
                    // Consumes a workbenchActions, partActions or objectActions start tag if one
                    // is current and returns its target. Otherwise the reader is untouched and the
                    // target is empty. Every action and group read in this pass gets that target.
                    string actionTarget = SafeReadActionTarget(reader);

                    // Any child outside the known element names is skipped whole, with its
                    // content, so unknown elements do not end the loop.
                    if (reader.NodeType == XmlNodeType.Element && reader.Name != "action" && reader.Name != "functionalActionGroup" && reader.Name != "name" && reader.Name != "description"
                        && reader.Name != "workbenchActions" && reader.Name != "partActions" && reader.Name != "objectActions")
                    {
                        reader.Skip();
                    }

                    while (reader.IsStartElement(@"action"))
                    {
                        // The target is set before the child reads itself; for example, inside
                        // <partActions targetId="x"> each action gets TargetId x.
                        var actionConfiguration = new ActionConfiguration {TargetId = actionTarget};

                        // Passes this set's extension as it stands now, so Configure on the set
                        // must come before ReadXml or children get null.
                        actionConfiguration.Configure(m_DeclaringExtension);
                        actionConfiguration.ReadXml(reader);
                        m_Configurations.Add(actionConfiguration);
                    }

                    while (reader.IsStartElement(@"functionalActionGroup"))
                    {
                        var functionalGroupActionConfiguration = new FunctionalActionGroupConfiguration {TargetId = actionTarget};

                        functionalGroupActionConfiguration.Configure(m_DeclaringExtension);
                        functionalGroupActionConfiguration.ReadXml(reader);
                        m_FunctionalActionGroupConfigurations.Add(functionalGroupActionConfiguration);
                        // Group members go into the flat list too; for example, one standalone
                        // action plus a group of two gives three Configurations and one
                        // FunctionalActionGroup.
                        foreach (ActionConfiguration member in functionalGroupActionConfiguration.Configurations)
                        {
                            m_Configurations.Add(member);
                        }
                    }

                    // Closes the wrapper element, such as </partActions>, once its actions and
                    // groups are read.
                    if (reader.MoveToContent() == XmlNodeType.EndElement)
                    {
                        reader.ReadEndElement();
                    }

                    // A self-closing <name/> sets an empty name; otherwise the element's text is
                    // taken.
                    if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "name")
                    {
                        if (reader.IsEmptyElement == true)
                        {
                            reader.ReadStartElement("name");
                            m_Name = string.Empty;
                        }
                        else
                        {
                            reader.ReadStartElement("name");
                            m_Name = reader.ReadString();
                            reader.ReadEndElement();
                        }
                    }

                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        reader.ReadEndElement();
                    }

                    if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "description")
                    {
                        if (reader.IsEmptyElement == true)
                        {
                            reader.ReadStartElement("description");
                            m_Description = string.Empty;
                        }
                        else
                        {
                            reader.ReadStartElement("description");
                            m_Description = reader.ReadString();
                            reader.ReadEndElement();
                        }
                    }

                    // End tags at the root depth or deeper are consumed, and this includes
                    // </actionSet> itself. After that the loop condition fails, because the reader
                    // is no longer on a deeper start element.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Depth >= rootDepth)
                    {
                        reader.ReadEndElement();
                    }

                    if (reader.NodeType == XmlNodeType.EndElement && reader.Depth >= rootDepth)
                    {
                        reader.ReadEndElement();
                    }
                }
            }
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps an optional wrapper element to the target id its actions apply to. Attributes are
        /// read before ReadStartElement because they are only available while the reader sits on
        /// the start tag.
        /// </summary>
        private static string SafeReadActionTarget(XmlReader reader)
        {
            if (reader.IsStartElement(@"workbenchActions"))
            {
                reader.ReadStartElement("workbenchActions");
                return "ixvivex.ui.workbench.mainMenu";
            }

            if (reader.IsStartElement(@"partActions"))
            {
                // A missing targetId attribute makes the target null.
                string targetId = reader.GetAttribute("targetId");
                reader.ReadStartElement("partActions");
                return targetId;
            }

            if (reader.IsStartElement(@"objectActions"))
            {
                string classType = reader.GetAttribute("classType");
                reader.ReadStartElement("objectActions");
                return classType;
            }

            // With no wrapper, actions read directly under actionSet get an empty target.
            return string.Empty;
        }

        #region IRuntimePart, IConfigurationElement, IIdentifiable<string>

        /// <summary>
        /// Indicates the extension where this configuration element was declared in.
        /// </summary>
        public IExtension DeclaringExtension
        {
            get { return m_DeclaringExtension; }
        }

        void IConfigurationElement.Configure(IExtension declaringExtension)
        {
            // Write-once: a call made after the field is set throws. A call with null leaves the
            // field null, so a later call can still set it.
            if (m_DeclaringExtension == null)
            {
                m_DeclaringExtension = declaringExtension;
            }
            else
            {
                throw new WriteOnceViolatedException("declaringExtension");
            }
        }

        public string Id
        {
            get { return m_Id; }
        }

        public override string ToString()
        {
            return string.Format("{0} (extension {1}", string.IsNullOrEmpty(Id) ? "<unassigned id>" : Id, DeclaringExtension == null ? "<unassigned extension>" : DeclaringExtension.ToString());
        }

        #endregion
    }
}
