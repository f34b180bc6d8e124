#region Using Directives
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;
#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Class representing a generic property in the generic property model.
    /// </summary>    
    [XmlRoot(XmlElementName, DataType = XmlTypeName,
    	Namespace="http://www.ixvivex.org/release/0.3/schemas/Bundle.xsd",
    	IsNullable = false)]
    [Experimental("Needs review.")]
    [Serializable]    
    public class Property : XmlSerializable, IProperty, ITypedXmlSerializable
	{
		private string m_Name;
		private string m_Value;

		#region Public Members

		/// <summary>
		/// The XML element name for a serialized Property.
		/// </summary>
		public const string XmlElementName = "property";

        /// <summary>
        /// The XML type name for a serialized Property.
        /// </summary>
        public const string XmlTypeName = "Property";

        /// <summary>
        /// The XML resource name of the schema for the property element.
        /// </summary>
        public const string XmlSchemaResource = @"Ixvivex.Core.Runtime.Schemas.Property.xsd";

        /// <summary>
        /// Shared by all instances and loaded lazily without a lock, so concurrent first calls may
        /// each load the schema.
        /// </summary>
        private static XmlSchema m_Schema;        

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The property name identifier string.</param>
        /// <param name="value">The property value as a string.</param>
        public Property(string name, string value)
        {
            // Only this constructor checks for empty text. The parameterless constructor and
            // ReadXmlAttributes set the values without this check.
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The string argument 'name' cannot be null or empty.");
            }
            if (String.IsNullOrEmpty(value))
            {
                throw new ArgumentException("The string argument 'value' cannot be null or empty.");
            }

            Name = name;
            Value = value;
        }
        
        /// <summary>
        /// Used for XML deserialization. Name and Value stay null until ReadXmlAttributes runs.
        /// </summary>
        public Property()
        {            
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// The unique name of the property.
        /// </summary>        
        public string Name
        {
            get { return m_Name; }
            protected set { m_Name = value; }
        }            

        /// <summary>
        /// The value of the property as a string.
        /// </summary>        
        public string Value
        {
            get { return m_Value; }
            protected set { m_Value = value; }
        }
        #endregion

        /// <summary>
        /// Return whatever is stored in the Value member as its declared type.
        /// </summary>
        /// <typeparam name="T">The generic parameter type.</typeparam>
        /// <param name="value">Will contain the the value of the parameter if T is the actual stored type.</param>
        /// <returns>true if T is the actual stored type, false otherwise.</returns>
        public virtual bool TryConvertValue<T>(out T value)
        {
            // The value stays default(T) whenever the method returns false.
            value = default(T);            
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
            try
            {
                // A format error such as FormatException, or any other exception type not caught
                // below, propagates to the caller instead of returning false.
                value = (T)converter.ConvertFromString(Value);
                return true;
            }
            catch (InvalidCastException e)
            {
                LogConvertWarnMessage(e, typeof(T));
            }
            catch (NotSupportedException e)
            {
                LogConvertWarnMessage(e, typeof(T));
            }
            
            return false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        protected void LogConvertWarnMessage(Exception exc, Type type)
        {
            // The message is built only when warnings are enabled.
            if (Log.IsWarnEnabled)
            {
                // Uses the invariant culture so the logged text does not depend on the thread's
                // culture.
                var message = string.Format(CultureInfo.InvariantCulture, "Error trying to convert parameter value to {0}: {1}", type.Name, exc.Message);
                Log.Warn(message, exc);
            }
        }

        #region XmlSerializable Members

        protected override void ReadXmlAttributes(XmlReader reader)
        {
            // Both attributes are required, and the reading order here matches the writing order
            // below.
            Name = XmlUtils.ReadRequiredAttributeString(reader, "name");
            Value = XmlUtils.ReadRequiredAttributeString(reader, "value");
        }

        protected override void WriteXmlAttributes(XmlWriter writer)
        {
            XmlUtils.WriteRequiredAttributeString(writer, "name", Name);
            XmlUtils.WriteRequiredAttributeString(writer, "value", Value);
        }

        protected override String GetXmlSchemaNamespace()
        {
            // Must match the namespace in the XmlRoot attribute on this class.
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

        /// <summary>
        /// Gets the schema of the property element, loaded from the embedded resource on first use.
        /// </summary>
        /// <returns>The XML schema.</returns>
        protected override XmlSchema GetXmlSchema()
        {
            if (m_Schema == null)
            {                
                m_Schema = XmlUtils.GetSchema(GetType().Assembly, XmlSchemaResource);
            }
            return m_Schema;
        }

        #endregion        
        
        public override string ToString()
        {
            // Shows the runtime type name and the property name, not the value.
            return String.Format(CultureInfo.InvariantCulture, "{0}: {1}", GetType().Name, Name);
        }        
    }
}
