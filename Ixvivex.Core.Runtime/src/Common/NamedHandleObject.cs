/*
 * Extends HandleObject with a name and a description that are written as localizable XML elements.
 * Each setter compares the new value with the stored string. Only when they differ does it store
 * the value and call an overridable hook with the old and new values. The hooks do nothing here,
 * so derived classes decide whether a change is announced.
 */
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Common
{
    public abstract class NamedHandleObject : HandleObject, INamedHandleObject
    {
        protected const string NamePropertyName = "Name";
        protected const string XmlNamePropertyName = "name";

        private string m_Name;

        protected const string DescriptionPropertyName = "Description";
        protected const string XmlDescriptionPropertyName = "description";

        private string m_Description;

        #region Constructors

        protected NamedHandleObject()
            : this(null)
        {
        }

        protected NamedHandleObject(string id)
            : base(id)
        {
        }
        #endregion

        #region INamedHandleObject Members

        public string Name
        {
            get { return m_Name; }
            set
            {
                // String != compares contents, so assigning an equal string held in a different
                // instance does not call OnNameChanged.
                if (m_Name != value)
                {
                    var oldValue = m_Name;

                    m_Name = value;

                    OnNameChanged(oldValue, value);
                }
            }
        }
        /// <summary>
        /// Called after m_Name already holds newValue. It is empty by default, and unlike Defined
        /// no PropertyChanged is raised for a name change.
        /// </summary>
        protected virtual void OnNameChanged(string oldValue, string newValue)
        {
        }

        public string Description
        {
            get { return m_Description; }
            set
            {
                if (m_Description != value)
                {
                    var oldValue = m_Description;

                    m_Description = value;

                    OnDescriptionChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Called after m_Description already holds newValue; empty by default, like OnNameChanged.
        /// </summary>
        protected virtual void OnDescriptionChanged(string oldValue, string newValue)
        {
        }
        #endregion

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // The base elements are written first, then name and then description, both in the
            // namespace returned by GetXmlSchemaNamespace.
            XmlUtils.WriteLocalizableStringElement(XmlNamePropertyName, GetXmlSchemaNamespace(), writer, Name);
            XmlUtils.WriteLocalizableStringElement(XmlDescriptionPropertyName, GetXmlSchemaNamespace(), writer, Description);
        }
    }
}
