/*
 * Holds the property editor's user preferences (the default editor and container ids, display
 * mode, whether to show the editor on selection changes, and three lists of type associations) and
 * saves and restores them as one propertyEditorSettings XML element through the XmlSerializable
 * overrides. Setters ignore unchanged or invalid values and raise INotifyPropertyChanged for real
 * changes, except while Deserializing is set, so loading a file fills the fields silently. Reading
 * mirrors writing: the scalar settings travel as attributes, then the three association lists
 * follow as elements in one fixed order. The attributes on each property decide how a property
 * grid shows it. PropertyEditorTypeConverter lets the two editor-id properties be picked by
 * extension name while the ids are what gets stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;

using Ixvivex.UI.PropertyEditor.Internal.Properties;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// The root name and DataType here are the same strings as the XmlElementName and XmlTypeName
    /// constants that GetXmlElementName and GetXmlTypeName return.
    /// </summary>
    [XmlRoot("propertyEditorSettings", DataType = "PropertyEditorSettings", IsNullable = false)]
    [PreferenceStore("ixvivex.ui.propertyEditor.preferenceStore", "ixvivex.ui.propertyEditor.internal", typeof(PropertyEditorSettings))]
    [Serializable]
    sealed class PropertyEditorSettings : XmlSerializable, IPropertyEditorSettings, INotifyPropertyChanged
    {
        #region XML that will be created or read from file
        //<propertyEditorSettings type="PropertyEditorSettings">
        public const string EditorAssociationsXmlElementName = "editorAssociations";
        /// <summary>
        /// The three association lists start null and are created by their getters on first access,
        /// so callers never see null; with no setters, reading XML fills these same list instances.
        /// </summary>
        private List<AssociationConfiguration> m_EditorAssociations;

        public const string DefaultEditorAssociationsXmlElementName = "defaultEditorAssociations";
        private List<AssociationConfiguration> m_DefaultEditorAssociations;

        public const string DefaultEditorContainerAssociationsXmlElementName = "defaultEditorContainerAssociations";
        private List<AssociationConfiguration> m_DefaultEditorContainerAssociations;

        /// <summary>
        /// Each PropertyName constant is the exact string sent in PropertyChangedEventArgs, and
        /// each XmlAttributeName is the attribute written and read for that setting; renaming one
        /// breaks listeners comparing names or files already saved under the old attribute.
        /// </summary>
        public const string DefaultPropertyEditorIdPropertyName = "DefaultPropertyEditorId";
        public const string DefaultPropertyEditorIdXmlAttributeName = "defaultPropertyEditorId";

        public const string DefaultPropertyEditorContainerIdPropertyName = "DefaultPropertyEditorContainerId";
        public const string DefaultPropertyEditorContainerIdXmlAttributeName = "defaultPropertyEditorContainerId";
        /// <summary>
        /// Left null so the getter can tell an unset value apart and fall back to the application
        /// setting.
        /// </summary>
        private string m_DefaultPropertyEditorContainerId;

        public const string DefaultDisplayModePropertyName = "DefaultDisplayMode";
        public const string DefaultDisplayModeXmlAttributeName = "defaultDisplayMode";

        public const string UseSinglePropertyEditorPropertyName = "UseSinglePropertyEditor";
        public const string UseSinglePropertyEditorXmlAttributeName = "useSinglePropertyEditor";

        public const string ShowPropertyEditorOnSelectionChangesPropertyName = "ShowPropertyEditorOnSelectionChanges";
        public const string ShowPropertyEditorOnSelectionChangesXmlAttributeName = "showPropertyEditorOnSelectionChanges";
        //</propertyEditorSettings>
        #endregion

        public const string XmlElementName = "propertyEditorSettings";
        public const string XmlTypeName = "PropertyEditorSettings";

        #region Editor Associations

        /// <summary>
        /// Category, Description, LocalizableDisplayName and Browsable control where and under what
        /// label a property grid lists this entry; CollectionConverter shows the list as a
        /// collection.
        /// </summary>
        [Category("Associations")]
        [TypeConverter(typeof(CollectionConverter))]
        [Description("Contains the general [Type -> Context -> Property Editor] Associations.")]
        [LocalizableDisplayName(typeof(Resources), "DisplayNameEditorAssociations")]
        [Browsable(true)]
        public IList<AssociationConfiguration> EditorAssociations
        {
            get
            {
                if (m_EditorAssociations == null)
                {
                    m_EditorAssociations = new List<AssociationConfiguration>();
                }

                return m_EditorAssociations;
            }
        }

        [Category("Associations")]
        [TypeConverter(typeof(CollectionConverter))]
        [Description("Contains the [Type -> Default Editor] Associations. There may only be one association per Type.")]
        [LocalizableDisplayName(typeof(Resources), "DisplayNameDefaultEditorAssociations")]
        [Browsable(true)]
        public IList<AssociationConfiguration> DefaultEditorAssociations
        {
            get
            {
                if (m_DefaultEditorAssociations == null)
                {
                    m_DefaultEditorAssociations = new List<AssociationConfiguration>();
                }

                return m_DefaultEditorAssociations;
            }
        }

        [Category("Associations")]
        [TypeConverter(typeof(CollectionConverter))]
        [Description("Contains the [Type -> Default Editor Container] Associations. There may only be one association per Type.")]
        [LocalizableDisplayName(typeof(Resources), "DisplayNameDefaultEditorContainerAssociations")]
        [Browsable(true)]
        public IList<AssociationConfiguration> DefaultEditorContainerAssociations
        {
            get
            {
                if (m_DefaultEditorContainerAssociations == null)
                {
                    m_DefaultEditorContainerAssociations = new List<AssociationConfiguration>();
                }

                return m_DefaultEditorContainerAssociations;
            }
        }

        /// <summary>
        /// PropertyEditorTypeConverter shows the stored extension id as its display name and offers
        /// the registered editor ids as a drop-down.
        /// </summary>
        [Category("General")]
        [TypeConverter(typeof(PropertyEditorTypeConverter))]
        [Description("The default property editor that is shown, when no other special association is defined.")]
        [LocalizableDisplayName(typeof(Resources), "DisplayNameDefaultPropertyEditor")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public string DefaultPropertyEditorId
        {
            get
            {
                return m_DefaultPropertyEditorId;
            }
            set
            {
                // Null and empty are ignored, so a missing XML attribute (GetAttribute returns
                // null) keeps the current id; an equal value is ignored too, so no redundant event
                // fires.
                if (value != m_DefaultPropertyEditorId && !String.IsNullOrEmpty(value))
                {
                    m_DefaultPropertyEditorId = value;

                    // While Deserializing is true the value is stored without an event, so reading
                    // a file does not notify listeners once per attribute.
                    if (!Deserializing)
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs(PropertyEditorSettings.DefaultPropertyEditorIdPropertyName));
                    }
                }
            }
        }
        /// <summary>
        /// Used until a preference file or the user sets another id; unlike the container id, this
        /// one does not consult the application settings.
        /// </summary>
        private string m_DefaultPropertyEditorId = "ixvivex.ui.propertyEditor.extendedPropertyGrid";

        [Category("General")]
        [TypeConverter(typeof(PropertyEditorTypeConverter))]
        [Description("The default property editor container that is used to display multiple editors, when no other special association is defined.")]
        [LocalizableDisplayName(typeof(Resources), "DisplayNameDefaultPropertyEditorContainer")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public string DefaultPropertyEditorContainerId
        {
            get
            {
                if (m_DefaultPropertyEditorContainerId == null)
                {
                    // Looked up once, on the first read while the field is null: the property name
                    // is the app-setting key and the built-in container id is passed as the second
                    // argument; the result is cached so later reads skip the lookup.
                    m_DefaultPropertyEditorContainerId = Utils.ReadAppSetting(DefaultPropertyEditorContainerIdPropertyName, "ixvivex.ui.propertyEditor.propertyEditor");
                }

                return m_DefaultPropertyEditorContainerId;
            }
            set
            {
                // Same filter as DefaultPropertyEditorId: null, empty or unchanged values are
                // dropped.
                if (value != m_DefaultPropertyEditorContainerId && !String.IsNullOrEmpty(value))
                {
                    m_DefaultPropertyEditorContainerId = value;

                    if (!Deserializing)
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs(PropertyEditorSettings.DefaultPropertyEditorContainerIdPropertyName));
                    }
                }
            }
        }

        [Category("General")]
        [TypeConverter(typeof(NoUndefinedEnumConverter))]
        [Description("The default display mode that is used to display property editors. Either View or Dialog may be used.")]
        [LocalizableDisplayName(typeof(Resources), "DisplayNameDefaultDisplayMode")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public DisplayMode DefaultDisplayMode
        {
            get
            {
                return m_DefaultDisplayMode;
            }
            set
            {
                // Undefined is refused along with the current mode, so the field only ever moves
                // between defined modes, starting at View.
                if (value != m_DefaultDisplayMode && value != DisplayMode.Undefined)
                {
                    m_DefaultDisplayMode = value;

                    if (!Deserializing)
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs(PropertyEditorSettings.DefaultDisplayModePropertyName));
                    }
                }
            }
        }
        private DisplayMode m_DefaultDisplayMode = DisplayMode.View;

        [Category("General")]
        [Description("If to use a single property editor on the workbench. Default is true. At the moment, changing this property is not supported.")]
        [LocalizableDisplayName(typeof(Resources), "DisplayNameUseSinglePropertyEditor")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [ReadOnly(true)]
        public bool UseSinglePropertyEditor
        {
            get
            {
                return m_UseSinglePropertyEditor;
            }
            // Every assigned value is discarded and the backing field is readonly true, so this
            // property always reads true; ReadOnly(true) keeps the grid from offering an edit.
            set
            {
                //do nothing
            }
        }
        private readonly bool m_UseSinglePropertyEditor = true;


        [Category("General")]
        [Description("If to show the property editor when the selection changes. This will bring it to the front, if it is hidden behind other views in the current layout.")]
        [LocalizableDisplayName(typeof(Resources), "DisplayNameShowPropertyEditorOnSelectionChanges")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public bool ShowPropertyEditorOnSelectionChanges
        {
            get
            {
                return m_ShowPropertyEditorOnSelectionChanges;
            }
            set
            {
                // Both true and false are valid here, so only an unchanged value is filtered out.
                if (value != m_ShowPropertyEditorOnSelectionChanges)
                {
                    m_ShowPropertyEditorOnSelectionChanges = value;

                    if (!Deserializing)
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs(PropertyEditorSettings.ShowPropertyEditorOnSelectionChangesPropertyName));
                    }
                }
            }
        }
        private bool m_ShowPropertyEditorOnSelectionChanges = true;

        #endregion

        #region XML Serialization

        protected override string GetXmlElementName()
        {
            return PropertyEditorSettings.XmlElementName;
        }

        protected override string GetXmlTypeName()
        {
            return PropertyEditorSettings.XmlTypeName;
        }

        /// <summary>
        /// The base attributes come first. The display mode is written as its enum name and the
        /// flag as Boolean.ToString text, which ReadXmlAttributes parses back.
        /// UseSinglePropertyEditor is not written.
        /// </summary>
        protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
        {
            base.WriteXmlAttributes(writer);

            writer.WriteAttributeString(PropertyEditorSettings.DefaultPropertyEditorIdXmlAttributeName, DefaultPropertyEditorId);
            // Going through the getter means an unset container id is first filled from the
            // application setting and that value is what lands in the file.
            writer.WriteAttributeString(PropertyEditorSettings.DefaultPropertyEditorContainerIdXmlAttributeName, DefaultPropertyEditorContainerId);
            writer.WriteAttributeString(PropertyEditorSettings.DefaultDisplayModeXmlAttributeName, DefaultDisplayMode.ToString());

            writer.WriteAttributeString(PropertyEditorSettings.ShowPropertyEditorOnSelectionChangesXmlAttributeName, ShowPropertyEditorOnSelectionChanges.ToString());
        }

        /// <summary>
        /// Writes the three lists in the order editorAssociations, defaultEditorAssociations,
        /// defaultEditorContainerAssociations, which ReadXmlElements repeats.
        /// </summary>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            XmlUtils.WriteElementsFromList<AssociationConfiguration>(writer, PropertyEditorSettings.EditorAssociationsXmlElementName, "association", EditorAssociations);
            XmlUtils.WriteElementsFromList<AssociationConfiguration>(writer, PropertyEditorSettings.DefaultEditorAssociationsXmlElementName, "association", DefaultEditorAssociations);
            XmlUtils.WriteElementsFromList<AssociationConfiguration>(writer, PropertyEditorSettings.DefaultEditorContainerAssociationsXmlElementName, "association", DefaultEditorContainerAssociations);
        }

        /// <summary>
        /// Values go through the public setters, so each setter's filter still applies, and with
        /// Deserializing set no PropertyChanged is raised.
        /// </summary>
        protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
        {
            base.ReadXmlAttributes(reader);

            // If the file lacks defaultPropertyEditorId, GetAttribute returns null, the setter
            // ignores it and the id stays at its field default.
            DefaultPropertyEditorId = reader.GetAttribute(PropertyEditorSettings.DefaultPropertyEditorIdXmlAttributeName);
            DefaultPropertyEditorContainerId = reader.GetAttribute(PropertyEditorSettings.DefaultPropertyEditorContainerIdXmlAttributeName);
            // A missing or empty attribute keeps the current mode. Enum.Parse throws
            // ArgumentException for an unknown name, which nothing here catches.
            string defaultDisplayMode = reader.GetAttribute(PropertyEditorSettings.DefaultDisplayModeXmlAttributeName);
            if (!String.IsNullOrEmpty(defaultDisplayMode))
            {
                DefaultDisplayMode = (DisplayMode) Enum.Parse(typeof(DisplayMode), defaultDisplayMode, true);
            }

            ShowPropertyEditorOnSelectionChanges = XmlUtils.ReadAttributeAsBoolean(reader, ShowPropertyEditorOnSelectionChangesXmlAttributeName);
        }

        /// <summary>
        /// The lists are reached through their getters, so they exist even if nothing touched them
        /// before loading; the order matches WriteXmlElements.
        /// </summary>
        protected override void ReadXmlElements(XmlReader reader)
        {
            base.ReadXmlElements(reader);

            XmlUtils.ReadElementsIntoList<AssociationConfiguration>(reader, PropertyEditorSettings.EditorAssociationsXmlElementName, "association", EditorAssociations);
            XmlUtils.ReadElementsIntoList<AssociationConfiguration>(reader, PropertyEditorSettings.DefaultEditorAssociationsXmlElementName, "association", DefaultEditorAssociations);
            XmlUtils.ReadElementsIntoList<AssociationConfiguration>(reader, PropertyEditorSettings.DefaultEditorContainerAssociationsXmlElementName, "association", DefaultEditorContainerAssociations);
        }

        #endregion

        

        #region INotifyPropertyChanged

        /// <summary>
        /// Backing delegate for the explicitly implemented PropertyChanged event, so subscribers
        /// must go through an INotifyPropertyChanged reference to attach.
        /// </summary>
        private event PropertyChangedEventHandler m_PropertyChanged;
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged { add { m_PropertyChanged += value; } remove { m_PropertyChanged -= value; } }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the delegate first means a subscriber removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = m_PropertyChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

    }


    #region aditional stuff needed for PropertyEditorExtension

    /// <summary>
    /// Converts between editor extension ids, which the settings store, and extension names, which
    /// the grid shows, using the extensions registered at the property editor extension point.
    /// </summary>
    sealed class PropertyEditorTypeConverter : StringConverter
    {
        private readonly IExtensionRegistry m_Registry;
        private readonly List<IExtension> m_PropertyEditorExtensions = new List<IExtension>();

        public PropertyEditorTypeConverter()
        {
            // The registry is fetched from the global ServiceRegistry and its extension array is
            // copied into the list only here, so a converter instance keeps the set it saw when
            // built.
            m_Registry = ServiceRegistry.Instance.GetService<IExtensionRegistry>();

            IExtension[] extensions = m_Registry.GetExtensions("ixvivex.ui.propertyEditor.editorPoint");
            for (int index = 0; index < extensions.Length; ++index)
            {
                m_PropertyEditorExtensions.Add(extensions[index]);
            }
        }

        /// <summary>
        /// Returning true makes the grid show a drop-down filled from GetStandardValues.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Only string is accepted as a target: string is sealed, so IsAssignableFrom is true for
        /// string alone.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof (string).IsAssignableFrom(sourceType);
        }

        /// <summary>
        /// Id to name: returns the Name of the first extension whose Id equals the value, or null
        /// when no registered extension has that id; a non-string value fails the cast with
        /// InvalidCastException.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var stringValue = (string) value;

            foreach (IExtension extension in m_PropertyEditorExtensions)
            {
                if (extension.Id == stringValue)
                {
                    return extension.Name;
                }
            }

            return null;
        }

        /// <summary>
        /// Offers ids, not names, in the registry's order; the grid displays each through
        /// ConvertTo, so users see names while the property keeps ids.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var standardValues = new string[m_PropertyEditorExtensions.Count];

            int index = 0;

            foreach (IExtension extension in m_PropertyEditorExtensions)
            {
                standardValues[index] = extension.Id;
                index++;
            }

            return new StandardValuesCollection(standardValues);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(string).IsAssignableFrom(sourceType);
        }

        /// <summary>
        /// Name to id, the reverse of ConvertTo. An unknown name yields null, which the settings
        /// setters ignore, so the previous id stays. If two extensions share a name, the first
        /// one's id is returned.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var stringValue = (string) value;

            foreach (IExtension extension in m_PropertyEditorExtensions)
            {
                if (extension.Name == stringValue)
                {
                    return extension.Id;
                }
            }

            return null;
        }
    }

    #endregion
}
