/*
 * A mutable definition of a process property. The three constructors share Init, which trims the
 * name, derives the identifier from it and turns any negative array index into -1. After that,
 * most setters check ReadOnly and drop the new value without error while it is true. ReadOnly
 * depends on two fields, the array index and the ignore flag, and State turns the same two fields
 * into display text. The System.ComponentModel attributes on each member set the category, display
 * name, description, default and read-only state that a property display shows, and
 * Browsable(false) hides a member from it.
 */
using System.ComponentModel;
using System.Drawing;
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.Properties
{
    /// <summary>
    /// Mutable data structure representing a 'process property'
    /// </summary>
    public class Property
    {
        private PropertyId id;
        /// <summary>
        /// Init sets this to true, and afterwards it changes only through IgnoreReadOnly. While it
        /// is true, a property with an index of 0 or more stays writable and State adds "
        /// (ignore)".
        /// </summary>
        private bool ignoreReadOnly;

        /// <summary>
        /// -1 means not bound to the read-only array; 0 or more marks a built-in property.
        /// </summary>
        int readOnlyArrayIndex = -1;

        private string name = string.Empty;
        /// <summary>
        /// Kept in step with name by Init and by the Name setter. The Identifier setter can replace
        /// it, but only until the next name change.
        /// </summary>
        private string identifier = string.Empty;
        private string description = string.Empty;
        private PropertyGroup group;

        private bool currency;
        private double defaultValue;

        private bool visibilityMaterialProperty;
        private bool visibilityLocalProperty;
        private bool localProperty;

        private Color color = Color.Green;
        private string unit = string.Empty;

        private PropertyCategory category = PropertyCategory.Extensive;

        /// <summary>
        /// Fallback name passed to CreateValidIdentifier when the given name cannot form an
        /// identifier.
        /// </summary>
        protected virtual string GetDefaultName()
        {
            return "Property";
        }

        public Property(PropertyId id, int readOnlyArrayIndex, string name)
        {
            this.Init(id, readOnlyArrayIndex, name);
        }

        /// <summary>
        /// Wraps the Guid in a PropertyId and otherwise matches the first constructor.
        /// </summary>
        public Property(Guid guid, int readOnlyArrayIndex, string name)
        {
            this.Init(new PropertyId(guid), readOnlyArrayIndex, name);
        }

        /// <summary>
        /// Passes -1, so the property is never bound to the read-only array and stays read-write
        /// whatever IgnoreReadOnly holds.
        /// </summary>
        public Property(PropertyId id, string name)
        {
            this.Init(id, -1, name);
        }

        void Init(PropertyId propId, int aReadOnlyArrayIndex, string aName)
        {
            this.id = propId;

            // New properties start with ignoreReadOnly true, so the setters used in
            // DefaultPropertyCollection right after construction still take effect. ReadOnly holds
            // only after this flag is cleared.
            ignoreReadOnly = true;

            // Throws if aName is null. The identifier is derived from the trimmed name.
            this.name = aName.Trim();
            bool isDefaultIdentifier;
            // The fallback comes from the virtual GetDefaultName, so a subclass that overrides it
            // changes the identifier built for names that cannot form one.
            this.identifier = Helpers.CreateValidIdentifier(this.name, this.GetDefaultName(), out isDefaultIdentifier);
            // Any negative index becomes -1.
            if (aReadOnlyArrayIndex < 0)
            {
                this.readOnlyArrayIndex = -1;
            }
            else
            {
                this.readOnlyArrayIndex = aReadOnlyArrayIndex;
            }
        }

        /// <summary>
        /// Setting this to false on a property with index 0 or more locks every guarded setter.
        /// Setting it back to true opens them again.
        /// </summary>
        [Browsable(false)]
        public bool IgnoreReadOnly
        {
            get
            {
                return this.ignoreReadOnly;
            }

            set
            {
                this.ignoreReadOnly = value;
            }
        }

        /// <summary>
        /// Example: index 2 with IgnoreReadOnly true shows "Read Only (ignore)".
        /// </summary>
        [Category("2. Specification")]
        [ReadOnly(true)]
        [DisplayName("State")]
        [Description("'Read Only' if the property cannot be deleted")]
        public string State
        {
            get
            {
                string text = "Read / Write";
                // The base text depends only on the index, not on ReadOnly. So index -1 with the
                // flag set gives "Read / Write (ignore)", and index 3 with the flag clear gives
                // "Read Only".
                if (readOnlyArrayIndex >= 0)
                {
                    text = "Read Only";
                }
                if (this.IgnoreReadOnly)
                {
                    text += " (ignore)";
                }
                return text;
            }
        }

        /// <summary>
        /// True only for a property with an array index that does not ignore read-only; most
        /// setters below silently do nothing while this is true.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnly
        {
            // For example, index 0 with the flag clear gives true. Index -1 gives false whatever
            // the flag holds.
            get
            {
                return ((readOnlyArrayIndex >= 0) && (!this.IgnoreReadOnly));
            }
        }

        [Category("1. Identity")]
        [ReadOnly(true)]
        [Description("The property's unique identifier (read-only)")]
        public PropertyId Id
        {
            get
            {
                return id;
            }

            // Not checked against ReadOnly, so the id of a built-in property can still be
            // replaced.
            set
            {
                this.id = value;
            }
        }

        [Category("2. Specification")]
        [ReadOnly(false)]
        [DefaultValue(PropertyGroup.Physical)]
        [Description("The property's group (e.g. technical properties)")]
        [RefreshProperties(RefreshProperties.All)]
        public PropertyGroup Group
        {
            get
            {
                return group;
            }
            set
            {
                // As in the other guarded setters, an assignment made while read-only is dropped
                // without an exception, and the old value stays.
                if (!this.ReadOnly)
                {
                    group = value;
                }
            }
        }

        /// <summary> Gets or sets the Name </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category("1. Identity")]
        [ReadOnly(false)]
        [Description("The property's name (must be unique within the project)")]
        public string Name
        {
            get
            {
                return name;
            }

            // Changing the name rebuilds the identifier, replacing any identifier set directly.
            // Throws on null.
            set
            {
                if (!this.ReadOnly)
                {
                    // For example, " Mass " is stored as "Mass", and the identifier is built from
                    // that trimmed text.
                    this.name = value.Trim();
                    bool isDefaultIdentifier;
                    this.identifier = Helpers.CreateValidIdentifier(this.name, this.GetDefaultName(), out isDefaultIdentifier); 
                }
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [Category("5. Description")]
        [ReadOnly(true)]
        [Description("The identifier of the property (e.g. in functions and equations)")]
        public string Identifier
        {
            get
            {
                return identifier;
            }

            set
            {
                // The value is stored as given and is not passed through CreateValidIdentifier.
                if (!this.ReadOnly)
                {
                    this.identifier = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [Category("5. Description")]
        [ReadOnly(false)]
        [Description("The property's description")]
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                if (!this.ReadOnly)
                {
                    this.description = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        /// <remarks>
        /// If the index less than 0 the property is independent from 
        /// the read only array
        /// </remarks>
        [Category("2. Specification")]
        [ReadOnly(true)]
        [DisplayName("Index")]
        [Description("The index of read-only properties")]
        public int ArrayIndex
        {
            get
            {
                // Holds -1 for a read-write property and 0 or more for a built-in one, after Init
                // or after any non-negative value assigned through the setter.
                return readOnlyArrayIndex;
            }
            // Not guarded by ReadOnly; a negative value here makes the property read-write.
            set
            {
                // A value of 0 or more assigned here makes the property read-only again unless
                // IgnoreReadOnly is true. Unlike Init, the setter does not turn other negative
                // values into -1.
                readOnlyArrayIndex = value;
            }
        }

        [Category("3. Data")]
        [ReadOnly(false)]
        [Description("The unit of the property (if the flag 'Currency is set, the display unit of unit type 'Currency' is used)")]
        public string Unit
        {
            get
            {
                return this.unit;
            }
            set
            {
                if (!this.ReadOnly)
                {
                    this.unit = value;
                }
            }
        }

        [Category("3. Data")]
        [ReadOnly(false)]
        [DefaultValue(false)]
        [Description("If the flag 'Currency is set, the display unit of unit type 'Currency' is used")]
        public bool Currency
        {
            get
            {
                return currency;
            }
            set
            {
                // This flag also decides Format: true gives "0.00" and false gives "0.000".
                if (!this.ReadOnly)
                {
                    this.currency = value;
                }
            }
        }

        [Category("4. Appearance")]
        [ReadOnly(false)]
        [Description("The property's color (e.g. in Sankey diagrams)")]
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                if (!this.ReadOnly)
                {
                    this.color = value;
                }
            }
        }

        [Category("3. Data")]
        [ReadOnly(false)]
        [DisplayName("Default Value")]
        [DefaultValue(0)]
        [Description("The property's default value")]
        public double DefaultValue
        {
            get
            {
                return defaultValue;
            }

            // Not guarded by ReadOnly, so default values stay editable on built-in properties.
            set
            {
                // Plain assignment with no range check, so any double, negative ones included, is
                // kept.
                defaultValue = value;
            }
        }

        [Category("2. Specification")]
        [ReadOnly(false)]
        [DisplayName("Property Type")]
        [DefaultValue(PropertyCategory.Extensive)]
        [Description("Properties are categorzied in intensive and extensive properties")]
        public PropertyCategory Category
        {
            get
            {
                return category;
            }
            set
            {
                if (!this.ReadOnly)
                {
                    this.category = value;
                }
            }
        }

        [Category("4. Appearance")]
        [ReadOnly(false)]
        [DisplayName("Visible as Material Property")]
        [DefaultValue(false)]
        [Description("If attribute is true the property occurs in the 'New/Edit' Material dialog")]
        public bool VisibilityMaterialProperty
        {
            get
            {
                return visibilityMaterialProperty;
            }

            set
            {
                if (!this.ReadOnly)
                {
                    visibilityMaterialProperty = value;
                }
            }
        }

        [Category("4. Appearance")]
        [ReadOnly(false)]
        [DisplayName("Visible as Local Property")]
        [DefaultValue(false)]
        [Description("If attribute is true the property occurs in the result table as a local material property")]
        public bool VisibilityLocalProperty
        {
            get
            {
                return visibilityLocalProperty;
            }

            set
            {
                if (!this.ReadOnly)
                {
                    visibilityLocalProperty = value;
                }
            }
        }

        [Category("2. Specification")]
        [ReadOnly(false)]
        [DisplayName("Local Material Property")]
        [DefaultValue(false)]
        [Description("If 'Local Material Property' is true the property is be used as a local material property")]
        public bool LocalMaterialProperty
        {
            get
            {
                return localProperty;
            }

            set
            {
                // Stored apart from VisibilityLocalProperty, so setting one flag leaves the other
                // unchanged.
                if (!this.ReadOnly)
                {
                    this.localProperty = value;
                }
            }
        }

        /// <summary>
        /// Has no setter. The format follows only the currency flag, which the Currency setter
        /// changes only while the property is not read-only.
        /// </summary>
        [Browsable(true)]
        [Category("3. Data")]
        [ReadOnly(true)]
        [DisplayName("Number Format")]
        [DefaultValue("0.00")]
        [Description("Number format of property values")]
        public string Format
        {
            // Currency values use two decimals, everything else three.
            get
            {
                if (currency)
                {
                    return "0.00";
                }
                else
                {
                    return "0.000";
                }
            }
        }
    }
}
