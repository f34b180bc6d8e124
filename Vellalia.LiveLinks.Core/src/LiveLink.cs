using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using Vellalia.Common.Core;
using Vellalia.Common.Core.Memento;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Link;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// The link the service hands out. Setters raise change notifications only when the value
    /// differs, and tell the service about a first update attempt and about changes of source or
    /// update method, so it can track the link under its current source.
    /// </summary>
    internal class LiveLink : IManagedLiveLink
    {
        private readonly List<ILiveLinkTarget> m_Targets = new List<ILiveLinkTarget>();
        private readonly Action<LiveLink> m_NotifyUpdatedFirstTime;
        private readonly Action<LiveLink, LiveLinkSource> m_NotifySourceOrUpdateMethodChanged;
        private LiveLinkSource m_Source;
        private object m_Value;
        private LiveLinkUpdateMethod m_UpdateMethod;
        /// <summary>
        /// A new link holds the value it was created with, so it starts as valid but not live.
        /// </summary>
        private LiveLinkState m_State = LiveLinkState.Valid;
        private bool m_UpdateAttempted;

        public LiveLink(LiveLinkSource source, LiveLinkUpdateMethod updateMethod, object value,
            Action<LiveLink> notifyUpdatedFirstTime, Action<LiveLink, LiveLinkSource> notifySourceOrUpdateMethodChanged)
        {
            m_Source = source;
            m_UpdateMethod = updateMethod;
            m_Value = value;
            m_NotifyUpdatedFirstTime = notifyUpdatedFirstTime;
            m_NotifySourceOrUpdateMethodChanged = notifySourceOrUpdateMethodChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<PropertyChangedWithValuesEventArgs> PropertyChangedWithValues;

        public object Value
        {
            get { return m_Value; }
            set
            {
                object oldValue = m_Value;
                if (Equals(oldValue, value))
                {
                    return;
                }
                m_Value = value;
                OnPropertyChanged(Constants.LiveLink.PropertyNames.Value, oldValue, value);
            }
        }

        public LiveLinkState State
        {
            get { return m_State; }
            set
            {
                LiveLinkState oldValue = m_State;
                if (oldValue == value)
                {
                    return;
                }
                m_State = value;
                OnPropertyChanged(Constants.LiveLink.PropertyNames.State, oldValue, value);
            }
        }

        public LiveLinkSource Source
        {
            get { return m_Source; }
            set
            {
                LiveLinkSource oldValue = m_Source;
                if (oldValue == value)
                {
                    return;
                }
                m_Source = value;
                OnPropertyChanged(Constants.LiveLink.PropertyNames.Source, oldValue, value);
                m_NotifySourceOrUpdateMethodChanged(this, oldValue);
            }
        }

        public LiveLinkUpdateMethod UpdateMethod
        {
            get { return m_UpdateMethod; }
            set
            {
                LiveLinkUpdateMethod oldValue = m_UpdateMethod;
                if (oldValue == value)
                {
                    return;
                }
                m_UpdateMethod = value;
                OnPropertyChanged(Constants.LiveLink.PropertyNames.UpdateMethod, oldValue, value);
                // The source is unchanged, so the service finds the link under it again.
                m_NotifySourceOrUpdateMethodChanged(this, m_Source);
            }
        }

        public IEnumerable<ILiveLinkTarget> Targets
        {
            get { return m_Targets.ToArray(); }
        }

        public bool UpdateAttempted
        {
            get { return m_UpdateAttempted; }
        }

        public void NotifyUpdateAttempted()
        {
            if (m_UpdateAttempted)
            {
                return;
            }
            m_UpdateAttempted = true;
            m_NotifyUpdatedFirstTime(this);
        }

        /// <summary>
        /// A target that is already there is not added twice.
        /// </summary>
        public void AddTarget(ILiveLinkTarget target)
        {
            if (m_Targets.Contains(target))
            {
                return;
            }
            m_Targets.Add(target);
            OnPropertyChanged(Constants.LiveLink.PropertyNames.Targets, null, target);
        }

        public void RemoveTarget(ILiveLinkTarget target)
        {
            if (m_Targets.Remove(target))
            {
                OnPropertyChanged(Constants.LiveLink.PropertyNames.Targets, target, null);
            }
        }

        /// <summary>
        /// Writes the update method, the value with its type (invariant culture) and the source
        /// element. State is not written; it comes from the next update.
        /// </summary>
        public void WriteXmlContent(XmlWriter xmlWriter)
        {
            xmlWriter.WriteElementString("updateMethod", m_UpdateMethod.ToString());
            if (m_Value != null)
            {
                xmlWriter.WriteStartElement("value");
                xmlWriter.WriteAttributeString("type", m_Value.GetType().FullName);
                xmlWriter.WriteString(Convert.ToString(m_Value, CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement();
            }
            m_Source.WriteXmlSourceElement(xmlWriter);
        }

        public IMemento CreateMemento()
        {
            return new LiveLinkMemento(m_Source, m_Value, m_UpdateMethod, m_State);
        }

        /// <summary>
        /// Restores through the setters, so listeners and the service see the restored values.
        /// </summary>
        public void SetMemento(IMemento value)
        {
            var memento = (LiveLinkMemento)value;
            Source = memento.Source;
            Value = memento.Value;
            UpdateMethod = memento.UpdateMethod;
            State = memento.State;
        }

        private void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            var args = new PropertyChangedWithValuesEventArgs(propertyName, oldValue, newValue);
            PropertyChanged?.Invoke(this, args);
            PropertyChangedWithValues?.Invoke(this, args);
        }
    }
}
