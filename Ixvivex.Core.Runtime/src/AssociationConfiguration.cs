#region Using Directives

using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Represents a contract for associating a component with a context.
    /// Association is considered to be a determining process in modularity design. For association platform supports XPath.
    /// For further information see http://www.w3.org/TR/xpath#location-paths.
    /// </summary>
    /// <remarks>
    /// Association is a process of linking a component to the specified <i>context component</i>. During platform
    /// bootstrap process the context component is initialized immediately when configuring extensions, however, formally
    /// the context component is only constructed when any of its components are triggered for construction, making
    /// the platform <e>instantiate on demand</e>.
    /// Every component declaration can define one or more associations for itself. The same of course can be made with
    /// modification to the aforementioned component. However, modification elements require each association to declare
    /// a context (such as the context element below that makes sure the association will only be configured when the context
    /// element is constructed).
    /// Note: if the type of the component specified in <i>TypeName</i> is <see cref="IRuntimePart"/>, it will be initialized and
    /// attached to its context component automatically. For non-platform types association modifications are necessary (where such outside types
    /// can only be initialized by invoking <see cref="ISite.GetRequiredService"/> with the corresponding association id).
    /// </remarks>
    [Experimental("Needs review.")]
    [Serializable]
    [XmlRoot(ElementName = XmlElementName, DataType = XmlTypeName, Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
    public sealed class AssociationConfiguration : ConfigurationElement
    {
        /// <summary>
        /// Designates the name of the embedded XML schema resource.
        /// </summary>
        public const string XmlSchemaResourceName = "Ixvivex.Core.Runtime.Schemas.AssociationConfiguration.xsd";

        /// <summary>
        /// Designates the name of an element when serialized as xml.
        /// </summary>
        public const string XmlElementName = "association";

        /// <summary>
        /// Designates the name of the type when serialized as xml.
        /// </summary>
        public const string XmlTypeName = "AssociationConfiguration";

        /// <summary>
        /// Returns the XML representation for this instance <see cref="AssociationConfiguration"/>.
        /// </summary>
        public static string ToXml(Type type, string context, string id)
        {
            // Context and id are inserted as given between single quotes, so they must not contain
            // a quote or markup characters if the result is to stay well-formed. A null context or
            // id leaves its attribute value empty.
            return string.Format(
                CultureInfo.InvariantCulture,
                "<{0} type='{1}' context='{2}' id='{3}' />",
                XmlElementName,
                Utils.GetImplementationName(type),
                context,
                id);
        }

        /// <summary>
        /// Returns a new instance of <see cref="AssociationConfiguration"/> created from a well-formed XML passed in <paramref name="xml"/>.
        /// </summary>
        public static AssociationConfiguration FromXml(string xml)
        {
            return XmlUtils.CreateFromXml<AssociationConfiguration>(xml);
        }

        /// <summary>
        /// Initialised empty so a default-constructed instance reports empty strings rather than
        /// null.
        /// </summary>
        string m_TypeName = string.Empty;
        string m_ContextId = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssociationConfiguration"/> class.
        /// </summary>
        /// <remarks>
        /// The calling code is accommodated to complete the initial values for the newly initialized instance.
        /// </remarks>
        public AssociationConfiguration()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssociationConfiguration"/> class.
        /// </summary>
        /// <param name="type">Non-abstract class that implements either the <see cref="IRuntimePart"/> interface, or
        /// some other interface requested from outside the platform.</param>
        /// <param name="contextId">Defines the context component for the implementation defined in <paramref name="type"/> to get
        /// attached to during the bootstrap process of the platform.</param>
        /// <param name="id"><e>ServiceId</e> that is assigned to the service implementing the the <see cref="IRuntimePart"/>.
        /// Components that are not platform parts do not require an <paramref name="id"/>.</param>
        public AssociationConfiguration(Type type, string contextId, string id)
            : this(Utils.GetImplementationName(type), contextId, id)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssociationConfiguration"/> class.
        /// </summary>
        /// <param name="typeName">A well-formed assembly-qualified type name of a non-abstract class that implements either the <see cref="IRuntimePart"/> interface,
        /// or some other interface requested from outside the platform.</param>
        /// <param name="contextId">Defines the context component for the implementation defined in <paramref name="typeName"/> to get
        /// attached to during the bootstrap process of the platform.</param>
        /// <param name="id"><e>ServiceId</e> that is assigned to the service implementing the <see cref="IRuntimePart"/> given in <paramref name="typeName"/>.
        /// Components that are not scanned for platform parts do not require an <paramref name="id"/>.</param>
        public AssociationConfiguration(string typeName, string contextId, string id)
        {
            // All three values are required here, although the parameterless constructor and the
            // setters accept empty ones; each failing check throws StringArgumentException naming
            // its parameter.
            if (string.IsNullOrEmpty(typeName))
            {
                throw new StringArgumentException("typeName");
            }
            if (string.IsNullOrEmpty(contextId))
            {
                throw new StringArgumentException("contextId");
            }
            if (string.IsNullOrEmpty(id))
            {
                throw new StringArgumentException("id");
            }
            // TypeName and Id pass through their setters, while the context id goes straight to
            // the field; the checks above already exclude null.
            TypeName = typeName;
            m_ContextId = contextId;
            Id = id;
        }

        /// <summary>
        /// The name of the association.
        /// Name assigned to the component provided by the extension. The association is being used to link two components,
        /// the one defined inside the extension and to outside the extension (in the specified context component).
        /// </summary>
        /// <remarks>
        /// Associated types should be non-abstract classes implementing either the <see cref="IRuntimePart"/> interface,
        /// or some other interface requested from outside of the platform core.
        /// </remarks>
        public string TypeName
        {
            get { return m_TypeName; }
            // Null is stored as empty, so Equals and GetHashCode work on non-null strings when
            // values come through this setter.
            set { m_TypeName = value ?? string.Empty; }
        }

        /// <summary>
        /// Context component to be associated with the available <see cref="Type"/> for injection.
        /// Id of a component configuration is being used to instantiate the context component during the bootstrap process.
        /// Context components can either be the platform parts or have configurations defined in xml bundles.
        /// </summary>
        /// <see cref="IExtension.AddConfigurationElements"/>
        public string ContextId
        {
            get { return m_ContextId; }
            set { m_ContextId = value ?? string.Empty; }
        }

        /// <summary>
        /// ServiceId of the <see cref="IConfigurationElement"/>. Id is being defined in xml declarations in 'id' attribute.
        /// </summary>
        /// <value>The id of the <see cref="IConfigurationElement"/>.</value>
        public new string Id
        {
            // Hides the base Id only to turn null into empty; the value lives in the base class,
            // so code holding a base reference reads the same id.
            get { return base.Id; }
            set { base.Id = value ?? string.Empty; }
        }

        /// <summary>
        /// Must match the Namespace given in the XmlRoot attribute on this class.
        /// </summary>
        protected override string GetXmlSchemaNamespace()
        {
            return "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd";
        }

        protected override string GetXmlTypeName()
        {
            return XmlTypeName;
        }

        protected override string GetXmlElementName()
        {
            return XmlElementName;
        }

        protected override XmlSchema GetXmlSchema()
        {
            return XmlUtils.GetSchema(GetType().Assembly, XmlSchemaResourceName);
        }

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // The base reads its own attributes first; type and context are then read straight
            // into the backing fields, not through the setters.
            base.ReadXmlAttributes(reader);
            XmlUtils.TryReadAttributeString(reader, "type", out m_TypeName);
            XmlUtils.TryReadAttributeString(reader, "context", out m_ContextId);
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);
            // These attribute names must stay the same as those read in ReadXmlAttributes and
            // produced by ToXml.
            XmlUtils.TryWriteAttributeString(writer, "type", TypeName);
            XmlUtils.TryWriteAttributeString(writer, "context", ContextId);
        }

        public override string ToString()
        {
            // For example a type "MyType", context "shell" and id "main" give "Association: MyType
            // <-> shell <-> main".
            return string.Format(
                CultureInfo.InvariantCulture,
                "Association: {0} <-> {1} <-> {2}",
                TypeName,
                ContextId,
                Id);
        }

        public override bool Equals(object obj)
        {
            AssociationConfiguration other = obj as AssociationConfiguration;
            // A non-association argument falls back to the base class comparison.
            if (other == null)
            {
                return base.Equals(obj);
            }
            // Equal only when id, type name and context id all match, compared ordinally and
            // case-sensitively.
            return Id == other.Id && TypeName == other.TypeName && ContextId == other.ContextId;
        }

        public override int GetHashCode()
        {
            if (string.IsNullOrEmpty(Id))
            {
                return base.GetHashCode();
            }
            // The three values are concatenated, so ("a", "bc", "d") and ("ab", "c", "d") both
            // hash "abcd"; equal hashes do not imply equal instances.
            return (Id + TypeName + ContextId).GetHashCode();
        }
    }
}
