/*
 * Holds the settings for a database login (user name, database, database kind, extra key/value
 * properties and a connection string) as a bindable object whose setters raise change events. Each
 * setter compares the new value with the current one and does nothing when they are equal.
 * Otherwise it raises PropertyChanging with the old and new values, stores the value, and then
 * raises PropertyChanged. The display attributes on most properties let a property grid show them
 * under localized names.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Utilities.Converter;
using IxvivexResources = Ixvivex.Persistence.Internal.Properties.Resources;
using PropertyChangingEventHandler = Ixvivex.Core.Utilities.PropertyChangingEventHandler;
using PropertyChangingEventArgs = Ixvivex.Core.Utilities.PropertyChangingEventArgs;

namespace Ixvivex.Persistence.Internal.Database
{
    public class Authentication : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for UserName, even though the field is named after a user id.
        /// </summary>
        private string m_UserId;
        private string m_Database;
        private IDictionary<string, string> m_AdditionalProperties;
        private string m_ConnectionString;

        /// <summary>
        /// Raised before a property's field is overwritten, with the old and new values, so a
        /// listener can inspect the value being replaced.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        private void AuthenticationPropertyChanged(string propertyName)
        {
            // Copying the delegate into a local before the null test means a handler removed on
            // another thread between the test and the call cannot cause a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void AuthenticationPropertyChanging(string propertyName, object oldValue, object newValue)
        {
            // Old and new values travel as object so that this one helper serves both the string
            // properties and the dictionary property.
            PropertyChangingEventHandler handler = PropertyChanging;
            if (handler != null)
            {
                handler(this, new PropertyChangingEventArgs(propertyName, oldValue, newValue));
            }
        }

        /// <summary>
        /// Defaults to "project" so a new instance has a kind even if nothing sets it. Unlike the
        /// other properties, it has no Browsable or display-name attributes.
        /// </summary>
        private string m_DatabaseKind = "project";

        public Authentication() { }

        /// <summary>
        /// Assigns the fields directly, so neither event fires for these initial values. The
        /// dictionary reference is stored as given, so later edits the caller makes to it show
        /// through AdditionalProperties.
        /// </summary>
        public Authentication(string connectionString, IDictionary<string, string> additionalProperties)
        {
            m_ConnectionString = connectionString;
            m_AdditionalProperties = additionalProperties;
        }

        [Browsable(true)]
        [LocalizableDisplayNameAttribute(typeof(IxvivexResources), "DisplayNameUserName")]
        [Description("Gets or sets UserName")]
        public string UserName
        {
            get
            {
                return m_UserId;
            }
            set
            {
                // String != compares contents, so assigning the same text again raises no events.
                // Null and empty count as different values, so changing null to "" does fire them.
                if (UserName != value)
                {
                    // The helper tests for subscribers itself, so this outer test only saves the
                    // call when nobody listens.
                    if (PropertyChanging != null)
                    {
                        AuthenticationPropertyChanging("UserName", UserName, value);
                    }

                    // The field is written between the two events, so PropertyChanging handlers
                    // still see the old value and PropertyChanged handlers see the new one.
                    m_UserId = value;

                    if (PropertyChanged != null)
                    {
                        AuthenticationPropertyChanged("UserName");
                    }
                }
            }
        }

        [Browsable(true)]
        [LocalizableDisplayNameAttribute(typeof(IxvivexResources), "DisplayNameDatabase")]
        [Description("Gets or sets Database")]
        public string Database
        {
            get
            {
                return m_Database;
            }
            set
            {
                if (this.Database != value)
                {
                    if (PropertyChanging != null)
                    {
                        AuthenticationPropertyChanging("Database", this.Database, value);
                    }

                    m_Database = value;

                    if (PropertyChanged != null)
                    {
                        AuthenticationPropertyChanged("Database");
                    }
                }
            }
        }

        public string DatabaseKind
        {
            get
            {
                return m_DatabaseKind;
            }
            set
            {
                if (m_DatabaseKind != value)
                {
                    if (PropertyChanging != null)
                    {
                        AuthenticationPropertyChanging("DatabaseKind", DatabaseKind, value);
                    }

                    m_DatabaseKind = value;

                    if (PropertyChanged != null)
                    {
                        AuthenticationPropertyChanged("DatabaseKind");
                    }
                }
            }
        }

        [Browsable(true)]
        [LocalizableDisplayNameAttribute(typeof(IxvivexResources), "DisplayNameAdditionalProperties")]
        [Description("Gets or sets additional properties")]
        [TypeConverter(typeof(DictionaryConverter))]
        public IDictionary<string, string> AdditionalProperties
        {
            get
            {
                return m_AdditionalProperties;
            }
            set
            {
                // This is a reference comparison. Assigning a different dictionary with identical
                // entries still raises both events, while editing entries inside the current
                // dictionary raises none.
                if (AdditionalProperties != value)
                {
                    if (PropertyChanging != null)
                    {
                        AuthenticationPropertyChanging("AdditionalProperties", m_AdditionalProperties, value);
                    }

                    m_AdditionalProperties = value;

                    if (PropertyChanged != null)
                    {
                        AuthenticationPropertyChanged("AdditionalProperties");
                    }
                }
            }
        }

        [Browsable(true)]
        [LocalizableDisplayNameAttribute(typeof(IxvivexResources), "DisplayNameConnectionString")]
        [Description("Gets or sets the connection string")]
        public string ConnectionString
        {
            get
            {
                return m_ConnectionString;
            }
            set
            {
                if (ConnectionString != value)
                {
                    if (PropertyChanging != null)
                    {
                        AuthenticationPropertyChanging("ConnectionString", m_ConnectionString, value);
                    }

                    m_ConnectionString = value;

                    if (PropertyChanged != null)
                    {
                        AuthenticationPropertyChanged("ConnectionString");
                    }
                }
            }
        }
    }
}
