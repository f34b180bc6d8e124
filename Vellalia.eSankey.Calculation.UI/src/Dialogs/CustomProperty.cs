using System;
using System.ComponentModel;
using System.Data;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Delegate to validate property value before it is set
    /// </summary>
    /// <param name="aPropertyBag">class that may be useful for some validations</param>
    /// <param name="aReferenceObject">for some validations a reference object may be needed</param>
    /// <param name="aNewPropertyValue">value of property that shall be validated</param>
    /// <returns>validated and maybe modified new property value</returns>
    public delegate object ValidateProperty(CustomClass aPropertyBag, object aReferenceObject, object aNewPropertyValue);

    [Serializable]
    public class CustomProperty
    {
        /// <summary>
        /// Unique ID identifying data field.
        /// </summary>
        [Browsable(false)]
        public Guid GUID { get; set; }

        /// <summary>
        /// Reference to CustomClass  containing this property
        /// </summary>
        [Browsable(false)]
        public CustomClass PropertyBag { get; set; }

        private bool bReadOnly;

        private string sName = string.Empty;

        private bool bVisible = true;

        private string sCategory = string.Empty;

        private string sDescription = string.Empty;

        private string sDisplayName = string.Empty;

        private object objValue;

        private Type type;

        /// <summary>
        /// Validator for this property. Property may be changed by this delegate.
        /// </summary>
        private ValidateProperty validate;

        /// <summary>
        /// Can be used for a reference to an object for property validation
        /// </summary>
        [Browsable(false)]
        public object ReferenceObject { get; set; }

        /// <summary>
        /// If "true" this property will be handled in special way. Combo boxes
        /// are filled with values contained in the property bag.
        /// </summary>
        private bool isDropDown;

        [Browsable(false)]
        public bool IsDropDown
        {
            get { return isDropDown; }
            set { isDropDown = value;  }
        }

        // bacause only strings will be serialized
        // we have to add some constructors with string as argument 
        // so we have the chance to set Type with a string 

        // So Guid will be serialized as string and Type as string too

        public CustomProperty(Guid aGUID, string sName, string aDisplayName, string aCategory, Type aType, object value, bool bReadOnly, bool bVisible, string aDescription)
        {
            this.PropertyBag = null;
            this.ReferenceObject = null;
            this.validate = null;

            this.GUID = aGUID;
            this.sName = sName;
            this.sDisplayName = aDisplayName;
            this.objValue = value;
            this.bReadOnly = bReadOnly;
            this.bVisible = bVisible;
            this.sCategory = aCategory;
            this.sDescription = aDescription;
            this.type = aType;
        }

        /// <summary>
        /// Same as the first constructor, plus a validator that runs on every Value assignment with
        /// aReferenceObject as its second argument.
        /// </summary>
        public CustomProperty(Guid aGUID, string sName, string aDisplayName, string aCategory, Type aType, object value, bool bReadOnly, bool bVisible, string aDescription, ValidateProperty aValidationMethod, object aReferenceObject)
        {
            this.PropertyBag = null;
            this.validate = aValidationMethod;
            this.ReferenceObject = aReferenceObject;

            this.GUID = aGUID;
            this.sName = sName;
            this.sDisplayName = aDisplayName;
            this.objValue = value;
            this.bReadOnly = bReadOnly;
            this.bVisible = bVisible;
            this.sCategory = aCategory;
            this.sDescription = aDescription;
            this.type = aType;
        }

        /// <summary>
        /// Used when type and value come back as strings. TypeAsString must be set before
        /// ValueAsString, because the value is converted with that type.
        /// </summary>
        public CustomProperty(Guid aGUID, string sName, string aDisplayName, string aCategory, string aTypeAsString, string valueAsString, bool bReadOnly, bool bVisible, string aDescription)
        {
            this.PropertyBag = null;
            this.ReferenceObject = null;
            this.validate = null;

            this.GUID = aGUID;
            this.sName = sName;
            this.sDisplayName = aDisplayName;
            this.sDescription = aDescription;
            this.TypeAsString = aTypeAsString;
            this.ValueAsString = valueAsString;
            this.bReadOnly = bReadOnly;
            this.bVisible = bVisible;
            this.sCategory = aCategory;
        }

        [Category("Specification")]
        [ReadOnly(true)]
        [DisplayName("Type")]
        public string TypeAsString
        {
            get { return type.ToString(); }
            set { 
                try
                {
                    // Throws on an unknown name and ignores case; the catch falls back to string
                    // so a bad type name still gives an editable property.
                    this.type = Type.GetType(value, true, true);
                }
                catch
                {
                    this.type= typeof(string);
                }
            }
        }

        [Browsable(false)]
        public Type Type
        {
            get { return type; }
        }

        [Category("Specification")]
        [ReadOnly(true)]
        public string Category
        {
            get { return sCategory; }
            set { sCategory = value; }
        }

        [Category("Specification")]
        [ReadOnly(true)]
        public string Description
        {
            get { return sDescription; }
            set { sDescription = value; }
        }

        [Browsable(false)]
        public bool ReadOnly
        {
            get { return bReadOnly; }
            set { bReadOnly = value; }
        }

        [Browsable(false)]
        public string Name
        {
            get { return sName; }
        }

        [Category("Specification")]
        [ReadOnly(true)]
        [DisplayName("Name")]
        public string DisplayName
        {
            get { return sDisplayName; }
            set { sDisplayName = value; }
        }

        [Browsable(false)]
        public bool Visible
        {
            get { return bVisible; }
        }

        /// <summary>
        /// According to type a Value may be a DataRow.
        /// </summary>
        [Browsable(false)]
        public object Value
        {
            get { return objValue; }
            set {
                object newPropertyValue;
                // The validator may replace the value; whatever it returns is stored, not the
                // value passed in.
                if (validate != null)
                {
                    newPropertyValue = validate(this.PropertyBag, this.ReferenceObject, value);
                }
                else
                {
                    newPropertyValue = value;
                }

                this.objValue = newPropertyValue; 
                // Consider, if property is a used for DataRows as type, 
                // then assign the new Value to the value column in the dataset
                if (row != null && column != null) { row[column] = newPropertyValue; }
            }
        }

        /// <summary>
        /// If necessary set the value without validation.
        /// </summary>
        /// <param name="aValue">new property value</param>
        public void SetValueWithoutValidation(object aValue) { this.objValue = aValue;}

        [NonSerialized]
        private DataRow row = null;

        [NonSerialized]
        private DataColumn column = null;

        /// <summary>
        /// When Type was changed to DataRow 
        /// we have store the new value (a reference to a DataRow) inside Value
        /// </summary>
        private void UpdateValue()
        {
            if (row != null && column != null) 
            {
                this.objValue = row[column];
                this.type = objValue.GetType();
            }
        }

        [Browsable(false)]
        public DataRow  Row
        {
            get { return row; }
            set { row = value; }
        }

        [Browsable(false)]
        public DataColumn Column
        {
            set { column = value; }
            get { return column; }
        }

        [Category("Specification")]
        [DisplayName("Value")]
        public string ValueAsString {
            get {
                if (objValue == null)
                    return "";
                else
                {
                    // Invariant culture so the text reads back the same under any user locale, for
                    // example 1.5 rather than 1,5.
                    return (string)(TypeDescriptor.GetConverter(type).ConvertTo(null, System.Globalization.CultureInfo.InvariantCulture, objValue, typeof(string))); 
                }
            }
            set {
                try
                {
                    TypeConverter cvt = TypeDescriptor.GetConverter(type);
                    // Conversion uses the current Type. On any conversion error the value becomes
                    // null, and neither the validator nor the bound row is updated.
                    objValue = cvt.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
                }
                catch (Exception)
                {
                    this.objValue = null;
                }
            }
        }
    }
}
