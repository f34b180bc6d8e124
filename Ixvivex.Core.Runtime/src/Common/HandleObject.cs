/*
 * Adds a change-notified Defined flag to an identifiable, XML-serializable base. Setting Defined
 * to a different value calls OnDefinedChanged, which raises DefinedChanged with the new value and
 * then PropertyChanged for "Defined". A derived class that overrides OnDefinedChanged without
 * calling the base suppresses both notifications.
 */
using System;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Common
{
    public abstract class HandleObject : XmlSerializableIdentifiable, IHandleObject
    {
        #region Constructors
        protected HandleObject()
            : this(null)
        {
        }

        protected HandleObject(string id)
            : base(id)
        {
        }
        #endregion

        #region IHandleObject Members

        public bool Defined
        {
            get { return m_Defined; }
            protected set
            {
                // Assigning the current value does nothing and raises no event; for example,
                // setting true twice in a row notifies only once.
                if (m_Defined != value)
                {
                    var oldValue = m_Defined;
                    m_Defined = value;

                    OnDefinedChanged(oldValue, value);
                }
            }
        }

        #endregion

        #region Protected Members


        protected virtual void OnDefinedChanged(bool oldValue, bool newValue)
        {
            // The delegate is copied to a local, so a handler removed on another thread between
            // the null check and the call cannot cause a null invocation.
            var h = DefinedChanged;

            if (h != null)
                h(this, new DefinedChangedEventArgs(newValue));

            OnPropertyChanged("Defined");
        }

        #endregion

        #region Private Members

        private bool m_Defined;

        #endregion


        #region IHandleObject Members

        public event EventHandler<DefinedChangedEventArgs> DefinedChanged;

        #endregion


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; nothing happens when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
