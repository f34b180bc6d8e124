/*
 * Holds the list of store configurations kept in the persistence preferences and reads and writes
 * it as a databases element containing one nhibernateStoreConfiguration element per entry.
 * PersistenceService loads, prunes, extends and replaces this list.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using System.Xml.Serialization;

using Ixvivex.Core.Utilities;
using Ixvivex.Core.Runtime.Xml.Serialization;

namespace Ixvivex.Persistence.Internal
{
    [XmlRoot(XmlElementName, DataType = XmlTypeName, Namespace = "http://schemas.example/release/0.3/schemas/Bundle.xsd")]
    [Serializable]
    public sealed class PersistenceSettings : XmlSerializable, INotifyPropertyChanged
    {
        public const string XmlElementName = "persistenceSettings";
        public const string XmlTypeName = "PersistenceSettings";

        public const string DatabasesXmlElementName = "databases";

        private IList<NHibernateStoreConfiguration> m_Databases;

        /// <summary>
        /// Never returns null, because the getter creates an empty list on first read. Only
        /// assigning a new list raises PropertyChanged; adding to or removing from the returned
        /// list does not.
        /// </summary>
        public IList<NHibernateStoreConfiguration> Databases
        {
            get
            {
                if(m_Databases == null)
                {
                    m_Databases = new List<NHibernateStoreConfiguration>();
                }
                return m_Databases;
            }
            set
            {
                m_Databases = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Databases"));
            }
        }

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        #region Overwritten XmlSerializable methods

        protected override String GetXmlElementName()
        {
            return XmlElementName;
        }

        /// <summary>
        /// No schema is supplied for this type.
        /// </summary>
        protected override System.Xml.Schema.XmlSchema GetXmlSchema()
        {
            return null;
        }

        protected override String GetXmlSchemaNamespace()
        {
            return "http://schemas.example/release/0.3/schemas/Bundle.xsd";
        }

        protected override String GetXmlTypeName()
        {
            return XmlTypeName;
        }

        /// <summary>
        /// Reads entries into the existing Databases list rather than replacing it, so no
        /// PropertyChanged is raised while reading.
        /// </summary>
        protected override void ReadXmlElements(System.Xml.XmlReader reader)
        {
            Ixvivex.Core.Utilities.XmlUtils.ReadElementsIntoList<NHibernateStoreConfiguration>(reader,
                                                                                         DatabasesXmlElementName,
                                                                                         "nhibernateStoreConfiguration",
                                                                                         Databases);
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            Ixvivex.Core.Utilities.XmlUtils.WriteElementsFromList<NHibernateStoreConfiguration>(writer,
                                                                                         DatabasesXmlElementName,
                                                                                         "nhibernateStoreConfiguration",
                                                                                         Databases);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
