/*
 * Reads and writes one action element of a bundle file through IXmlSerializable, keeping each
 * attribute and child element in a plain property. ReadXml fills the fields and, at the end, sets
 * Overwrite when a ref appears together with any other setting. The Id getter then builds an id
 * for such an overwrite on first read, using the extension passed to Configure, and caches it.
 * WriteXml emits the same attributes and children in the order ReadXml expects them. Validate
 * checks the id and ref combination, and because it reads Id it can trigger that id generation.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Actions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Ixvivex.UI.Internal.Actions
{
    /// <summary>
    /// XML form of an action. An element with only "id" declares an action. An element with "ref"
    /// points at an existing action, and it overwrites that action only when it also carries at
    /// least one other setting.
    /// </summary>
    [XmlRoot("action", Namespace = "http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
    public sealed class ActionConfiguration : IConfigurationElement, IXmlSerializable
    {
        /// <summary>
        /// One zero-length array shared by all instances as the default for Parameters, so a
        /// configuration without actionParameter children holds an empty array rather than null and
        /// allocates nothing.
        /// </summary>
        internal static readonly IParameterConfiguration[] EmptyParameters = new IParameterConfiguration[0];
        private const string ActionParameterTag = "actionParameter";
        private const string EnablementTag = "enablement";
        private const string LabelTag = "label";
        private const string FunctionalGroupsTag = "functionalGroups";
        private const string FunctionalGroupTag = "functionalGroup";
        private const string TooltipTag = "tooltip";
        private const string VisibilityTag = "visibility";
        private const string XmlElementName = "action";
        private const string XmlSchemaResource = "ActionConfiguration.xsd";

        /// <summary>
        /// Nullable so that a missing style or initialState attribute stays distinct from the
        /// enum's default value; WriteXml omits both null and the default.
        /// </summary>
        private ActionStyle? m_Style;
        private State? m_InitialState;
        /// <summary>
        /// Stays false until ReadXml finishes; it is set nowhere else in this class.
        /// </summary>
        private bool m_Overwrite;

        /// <summary>
        /// Empty until the constructor or ReadXml assigns it, or until the Id getter generates one
        /// for an overwrite.
        /// </summary>
        private string m_Id = string.Empty;
        private string m_RefId = string.Empty;
        private string m_Label = string.Empty;
        private string m_Parent = string.Empty;
        private string m_Tooltip = string.Empty;
        /// <summary>
        /// int.MaxValue stands for "no orderIndex given": ReadXml resets to it when parsing fails,
        /// and WriteXml omits the attribute when it holds this value.
        /// </summary>
        private int m_OrderIndex = int.MaxValue;
        private string m_IconId = string.Empty;
        private string m_Group = string.Empty;
        /// <summary>
        /// ReadXml appends to this list instead of replacing it, so reading twice into one instance
        /// accumulates group ids.
        /// </summary>
        private IList<string> m_Groups = new List<string>();
        private string m_CommandId = string.Empty;
        private string m_EnablementExpression = string.Empty;
        private string m_VisibilityExpression = string.Empty;
        /// <summary>
        /// Replaced by ReadXml only when at least one actionParameter child is read.
        /// </summary>
        private IParameterConfiguration[] m_Parameters = EmptyParameters;
        private string m_TargetId = string.Empty;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create IXmlSerializable types.
        /// </summary>
        public ActionConfiguration() { }
        public ActionConfiguration(string id) : this()
        {
            // Null and empty ids are both rejected, so an instance built this way always starts as
            // a declaration.
            if (string.IsNullOrEmpty(id))
            {
                throw new StringArgumentException(nameof(id));
            }
            Id = id;
        }

        #region Implementation of IXmlSerializable

        public XmlSchema GetSchema()
        {
            // Looks up the schema in this type's assembly, under the resource name that UIUtils
            // builds from ActionConfiguration.xsd.
            return XmlUtils.GetSchema(GetType().Assembly,
                UIUtils.GetSchemaResourceName(XmlSchemaResource));
        }

        public void ReadXml(XmlReader reader)
        {
            // Skips whitespace, comments and processing instructions so that the start-element
            // check below sees the element itself.
            reader.MoveToContent();

            if (!reader.IsStartElement(XmlElementName))
            {
                // Returns without consuming anything and leaves every field unchanged.
                return;
            }

            // Attributes are read while the reader still sits on the start tag, before
            // ReadStartElement moves past it.
            Id = XmlUtils.ReadOptionalAttributeString(reader, "id");
            RefId = XmlUtils.ReadOptionalAttributeString(reader, "ref");
            Parent = XmlUtils.ReadOptionalAttributeString(reader, "parent");
            IconId = XmlUtils.ReadOptionalAttributeString(reader, "iconId");
            CommandId = XmlUtils.ReadOptionalAttributeString(reader, "commandId");

            // Any attribute or child other than id and ref marks this element as an overwrite.
            // Each branch below adds to this flag.
            bool isOverwriteConfiguration = !string.IsNullOrEmpty(Parent) || !string.IsNullOrEmpty(IconId) || !string.IsNullOrEmpty(CommandId);

            // A missing or non-numeric orderIndex leaves OrderIndex at int.MaxValue and does not
            // count as an overwrite.
            if (!int.TryParse(reader.GetAttribute("orderIndex"), out m_OrderIndex))
            {
                // int.TryParse writes 0 to its out argument on failure, so this reset is needed;
                // without it a bad value would become order index 0.
                m_OrderIndex = int.MaxValue;
            }
            else
            {
                // For example orderIndex="5" stores 5 and marks the element as an overwrite.
                isOverwriteConfiguration = true;
            }

            var styleValue = reader.GetAttribute("style");
            if (!string.IsNullOrEmpty(styleValue))
            {
                isOverwriteConfiguration = true;
                // Enum.Parse ignores case here but throws on an unknown name, so a bad style value
                // aborts reading.
                Style = (ActionStyle)Enum.Parse(typeof(ActionStyle), styleValue, true);
            }

            var initialStateValue = reader.GetAttribute("initialState");
            if (!string.IsNullOrEmpty(initialStateValue))
            {
                isOverwriteConfiguration = true;
                // Like style, this parses case-insensitively and throws on a name State does not
                // define.
                InitialState = (State)Enum.Parse(typeof(State), initialStateValue, true);
            }

            Group = XmlUtils.ReadOptionalAttributeString(reader, "group");
            // The compound OR keeps a true set by any earlier attribute.
            isOverwriteConfiguration |= !string.IsNullOrEmpty(Group);

            if (reader.IsEmptyElement)
            {
                // A self-closing action element is consumed whole, and no end tag follows.
                reader.ReadStartElement(XmlElementName);
            }
            else
            {
                // Afterwards the reader sits on the first child or text node; each MoveToContent
                // below skips whitespace between children.
                reader.ReadStartElement(XmlElementName);

                // Child elements are read in a fixed order: enablement, visibility, label,
                // tooltip, actionParameter*, then functionalGroups. A child that appears out of
                // this order is not consumed by the branch meant for it.
                if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == EnablementTag)
                {
                    if (reader.IsEmptyElement)
                    {
                        // An empty enablement element holds no expression to store, so it is
                        // rejected instead of being ignored.
                        throw new PlatformConfigurationException("Invalid XML expression found: Empty element: <enablement/>");
                    }
                    isOverwriteConfiguration = true;
                    reader.ReadStartElement(EnablementTag);
                    // Only the first child element is kept. ReadOuterXml leaves the reader just
                    // after it, and ReadEndElement then requires the closing enablement tag, so a
                    // second child element makes it throw.
                    if (reader.IsStartElement())
                    {
                        // The inner expression is stored as raw XML text. It is parsed later
                        // through the action's evaluation reference.
                        m_EnablementExpression = reader.ReadOuterXml();
                    }
                    reader.ReadEndElement();
                }
                if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == VisibilityTag)
                {
                    if (reader.IsEmptyElement)
                    {
                        throw new PlatformConfigurationException("Invalid XML expression found: Empty element: <visibility/>");
                    }
                    isOverwriteConfiguration = true;
                    reader.ReadStartElement(VisibilityTag);
                    if (reader.IsStartElement())
                    {
                        // Stored as raw markup in the same way as the enablement expression.
                        m_VisibilityExpression = reader.ReadOuterXml();
                    }
                    reader.ReadEndElement();
                }
                if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == LabelTag)
                {
                    isOverwriteConfiguration = true;

                    if (reader.IsEmptyElement)
                    {
                        // An empty label element still marks an overwrite but leaves Label
                        // unchanged, whereas an empty tooltip below clears Tooltip.
                        reader.ReadStartElement(LabelTag);
                    }
                    else
                    {
                        reader.ReadStartElement(LabelTag);
                        // ReadString collects the text up to the next markup, so a label with
                        // child elements keeps only its leading text.
                        Label = reader.ReadString();
                        reader.ReadEndElement();
                    }
                }
                if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == TooltipTag)
                {
                    isOverwriteConfiguration = true;

                    if (reader.IsEmptyElement)
                    {
                        reader.ReadStartElement(TooltipTag);
                        Tooltip = string.Empty;
                    }
                    else
                    {
                        reader.ReadStartElement(TooltipTag);
                        Tooltip = reader.ReadString();
                        reader.ReadEndElement();
                    }
                }

                // Created only on the first parameter, so without any parameters m_Parameters
                // keeps the shared empty array.
                List<IParameterConfiguration> builder = null;
                while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == ActionParameterTag)
                {
                    isOverwriteConfiguration = true;
                    IParameterConfiguration ac = new ActionParameterConfigurationElement();
                    ((IXmlSerializable)ac).ReadXml(reader);
                    if (builder == null)
                    {
                        builder = new List<IParameterConfiguration>();
                    }
                    builder.Add(ac);
                }
                if (builder != null)
                {
                    m_Parameters = builder.ToArray();
                }

                // This consumes an end tag when no more children follow. If functionalGroups does
                // follow, the check is false here and the end tag is consumed after the groups
                // have been read.
                bool endElementRead = false;
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.ReadEndElement();
                    endElementRead = true;
                }

                if (!endElementRead && reader.MoveToContent() == XmlNodeType.Element && reader.Name == FunctionalGroupsTag)
                {
                    isOverwriteConfiguration = true;
                    reader.ReadStartElement(FunctionalGroupsTag);
                    while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == FunctionalGroupTag)
                    {
                        // The ref attribute on functionalGroup is required, so reading it fails
                        // when it is missing.
                        string functionalGroupID = XmlUtils.ReadRequiredAttributeString(reader, "ref");
                        Groups.Add(functionalGroupID);

                        if (reader.IsEmptyElement)
                        {
                            // A self-closing group is consumed in one step; a group written with
                            // an explicit end tag needs both reads below.
                            reader.ReadStartElement(FunctionalGroupTag);
                        }
                        else
                        {
                            reader.ReadStartElement(FunctionalGroupTag);
                            reader.ReadEndElement();
                        }
                    }
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // Closes functionalGroups; the action's own end tag is handled by the
                        // check that follows.
                        reader.ReadEndElement();
                    }
                }

                // Closes the action element after the functional groups; skipped when it was
                // already consumed before them.
                if (!endElementRead && reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.ReadEndElement();
                }
            }

            // An overwrite needs both a ref and at least one setting. A ref with no settings stays
            // a plain reference (see IsReference).
            Overwrite = !string.IsNullOrEmpty(RefId) & isOverwriteConfiguration;
        }

        /// <summary>
        /// Writes only attributes and children; the enclosing action element comes from the caller,
        /// as IXmlSerializable expects.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // The check uses RefId and Id, so for an overwrite the Id getter generates an id and
            // this throws. Only pure declarations or pure references can be written back.
            if (!string.IsNullOrEmpty(RefId) && !string.IsNullOrEmpty(Id))
            {
                throw new PlatformConfigurationException("Id constraint violated: Either 'id' or 'ref' can be defined.");
            }

            if (!string.IsNullOrEmpty(Id))
            {
                writer.WriteAttributeString("id", Id);
            }
            else
            {
                writer.WriteAttributeString("ref", RefId);
            }

            if (!string.IsNullOrEmpty(Parent))
            {
                writer.WriteAttributeString("parent", Parent);
            }

            // OrderIndex is written only when it differs from the default int.MaxValue.
            if (OrderIndex != int.MaxValue)
            {
                writer.WriteAttributeString("orderIndex", OrderIndex.ToString());
            }

            // A style equal to the enum's default is left out just like a missing one. The value
            // is lowercased, which ReadXml accepts because Enum.Parse there ignores case.
            if (Style.HasValue && !Style.Equals(default(ActionStyle)))
            {
                writer.WriteAttributeString("style", Style.GetValueOrDefault().ToString().ToLowerInvariant());
            }

            if (!string.IsNullOrEmpty(IconId))
            {
                writer.WriteAttributeString("iconId", IconId);
            }

            if (InitialState.HasValue && !InitialState.Equals(default(State)))
            {
                // Same rule as style: omitted when null or default, written in lower case.
                writer.WriteAttributeString("initialState", InitialState.GetValueOrDefault().ToString().ToLowerInvariant());
            }

            if (!string.IsNullOrEmpty(Group))
            {
                writer.WriteAttributeString("group", Group);
            }

            if (!string.IsNullOrEmpty(CommandId))
            {
                writer.WriteAttributeString("commandId", CommandId);
            }
            if (!string.IsNullOrEmpty(m_EnablementExpression))
            {
                writer.WriteStartElement(EnablementTag);
                // WriteRaw emits the stored markup unescaped, because ReadOuterXml captured it as
                // XML rather than text.
                writer.WriteRaw(m_EnablementExpression);
                writer.WriteFullEndElement();
            }
            if (!string.IsNullOrEmpty(m_VisibilityExpression))
            {
                writer.WriteStartElement(VisibilityTag);
                writer.WriteRaw(m_VisibilityExpression);
                writer.WriteFullEndElement();
            }
            if (!string.IsNullOrEmpty(Label))
            {
                writer.WriteStartElement(LabelTag);
                // Label and tooltip are written as escaped text, matching how ReadXml reads them.
                writer.WriteString(Label);
                writer.WriteFullEndElement();
            }
            if (!string.IsNullOrEmpty(Tooltip))
            {
                writer.WriteStartElement(TooltipTag);
                writer.WriteString(Tooltip);
                writer.WriteFullEndElement();
            }
            // The actionParameter wrapper element is written here, and each parameter writes only
            // its own content inside it.
            if (m_Parameters != null && Parameters.Length > 0)
            {
                foreach (IParameterConfiguration item in Parameters)
                {
                    writer.WriteStartElement(ActionParameterTag);
                    ((IXmlSerializable)item).WriteXml(writer);
                    writer.WriteFullEndElement();
                }
            }
            if (m_Groups != null && Groups.Count > 0)
            {
                writer.WriteStartElement(FunctionalGroupsTag);
                foreach (var fg in Groups)
                {
                    writer.WriteStartElement(FunctionalGroupTag);
                    // Each group id goes into the ref attribute, which ReadXml reads as required.
                    writer.WriteAttributeString("ref", fg);
                    writer.WriteFullEndElement();
                }
                writer.WriteFullEndElement();
            }
        }

        #endregion Implementation of IXmlSerializable

        public string Id
        {
            // Example: RefId "a.b" with a declaring extension whose Id is "ext" gives
            // "a.b.{ext.<new guid>}"; without an extension it gives "a.b.{<new guid>}". The result
            // is cached in m_Id, so later reads return the same id. While ReadXml is still running
            // Overwrite is false, so nothing is generated then.
            get
            {
                // Create new Id for overwrite configuration with ref Id only!
                if (string.IsNullOrEmpty(m_Id) && !string.IsNullOrEmpty(m_RefId) && Overwrite)
                {
                    var declaredId = string.Empty;
                    if (DeclaringExtension != null)
                    {
                        declaredId = $"{DeclaringExtension.Id}.";
                    }
                    // The doubled braces in the interpolated string produce literal braces around
                    // the extension prefix and the guid.
                    m_Id = $"{RefId}.{{{declaredId}{Guid.NewGuid()}}}";
                }
                return m_Id;
            }
            private set => m_Id = value;
        }

        public string RefId { get => m_RefId; set => m_RefId = value; }

        public string Label { get => m_Label; set => m_Label = value; }

        public string Parent { get => m_Parent; set => m_Parent = value; }

        public string Tooltip { get => m_Tooltip; set => m_Tooltip = value; }

        public int OrderIndex { get => m_OrderIndex; set => m_OrderIndex = value; }

        public ActionStyle? Style { get => m_Style; set => m_Style = value; }

        public string IconId { get => m_IconId; set => m_IconId = value; }

        public State? InitialState { get => m_InitialState; set => m_InitialState = value; }

        public string Group { get => m_Group; set => m_Group = value; }

        /// <summary>
        /// The setter accepts any list, including null; WriteXml checks m_Groups for null before
        /// using it.
        /// </summary>
        public IList<string> Groups { get => m_Groups; set => m_Groups = value; }

        public string CommandId { get => m_CommandId; set => m_CommandId = value; }

        public string EnablementExpression { get => m_EnablementExpression; set => m_EnablementExpression = value; }

        public string VisibilityExpression { get => m_VisibilityExpression; set => m_VisibilityExpression = value; }

        public IParameterConfiguration[] Parameters { get => m_Parameters; set => m_Parameters = value; }

        /// <summary>
        /// Neither ReadXml nor WriteXml touches TargetId; it is only set and read through this
        /// property.
        /// </summary>
        public string TargetId { get => m_TargetId; set => m_TargetId = value; }

        public bool Overwrite { get => m_Overwrite; private set => m_Overwrite = value; }

        /// <summary>
        /// True for a ref element that carries no other setting, such as an action element with
        /// only a ref attribute.
        /// </summary>
        public bool IsReference => !string.IsNullOrEmpty(RefId) && !Overwrite;

        #region Implementation of IRuntimePart

        /// <summary>
        /// Stays null until Configure is called, and the Id getter reads it when generating an
        /// overwrite id.
        /// </summary>
        public IExtension DeclaringExtension { get; private set; }

        /// <summary>
        /// The declaring extension can be set only once, and a second call throws. Set it before Id
        /// is first read on an overwrite, because a generated id keeps whatever extension prefix
        /// existed at that moment.
        /// </summary>
        public void Configure(IExtension declaringExtension)
        {
            if (DeclaringExtension == null)
            {
                DeclaringExtension = declaringExtension;
            }
            else
            {
                // Throws on any second call, even one that passes the same extension again.
                throw new WriteOnceViolatedException($"{nameof(DeclaringExtension)}");
            }
        }

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            // Goes through the Id getter, so on an overwrite calling ToString can generate and fix
            // the id.
            return Id;
        }

        #endregion

        #region Implementation of IValidate

        public IStatus Validate()
        {
            // Created only when a check fails, so a null builder at the end means success, and all
            // failures are joined into a single message.
            StringBuilder validationErrors = null;

            // Id is read through its getter here, so for an overwrite this check itself generates
            // the id.
            if (string.IsNullOrEmpty(Id) && string.IsNullOrEmpty(RefId))
            {
                validationErrors = FluentStringBuilder.Append(ref validationErrors, "Either id or ref attribute must be assigned.");
            }

            // Id and RefId may both be set only for an overwrite. For overwrites the Id getter
            // fills in Id itself, so a ref combined with settings passes this check.
            if (!string.IsNullOrEmpty(RefId) && !string.IsNullOrEmpty(Id) && !Overwrite)
            {
                validationErrors = FluentStringBuilder.Append(ref validationErrors, "Id and RefId attribute can be assigned both for overwrite configuration only.");
            }

            if (validationErrors != null)
            {
                // Both messages can appear together only if neither id nor ref is set, which the
                // first check already reports, so in practice at most one message is present.
                return Status.CreateFailure(validationErrors.ToString());
            }

            return Status.Success;
        }

        #endregion
    }
}
