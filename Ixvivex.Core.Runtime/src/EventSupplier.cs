using System;
using System.Collections.Generic;
using System.Globalization;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Keeps event listeners, either for one key (for example the id of the source) or for all
    /// keys, and notifies them of an event raised for a key.
    /// </summary>
    /// <typeparam name="T">The event data.</typeparam>
    public class EventSupplier<T> where T : EventArgs
    {
        private readonly ILog m_Log;
        private readonly Dictionary<string, List<EventHandler<T>>> m_ListenersByKey = new Dictionary<string, List<EventHandler<T>>>();
        private readonly List<EventHandler<T>> m_Listeners = new List<EventHandler<T>>();

        public EventSupplier(ILog log)
        {
            m_Log = log ?? new NullLog();
        }

        /// <summary>
        /// Adds a listener for the events of one key; a listener is kept only once per key.
        /// </summary>
        public void Add(string key, EventHandler<T> listener)
        {
            List<EventHandler<T>> listeners;
            if (!m_ListenersByKey.TryGetValue(key, out listeners))
            {
                listeners = new List<EventHandler<T>>();
                m_ListenersByKey.Add(key, listeners);
            }

            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        /// <summary>
        /// Adds a listener for the events of all keys; a listener is kept only once.
        /// </summary>
        public void Add(EventHandler<T> listener)
        {
            if (!m_Listeners.Contains(listener))
            {
                m_Listeners.Add(listener);
            }
        }

        public bool Contains(string key, EventHandler<T> listener)
        {
            List<EventHandler<T>> listeners;
            return m_ListenersByKey.TryGetValue(key, out listeners) && listeners.Contains(listener);
        }

        public bool Contains(EventHandler<T> listener)
        {
            return m_Listeners.Contains(listener);
        }

        public void Remove(string key, EventHandler<T> listener)
        {
            List<EventHandler<T>> listeners;
            if (m_ListenersByKey.TryGetValue(key, out listeners) && listeners.Remove(listener) && listeners.Count == 0)
            {
                m_ListenersByKey.Remove(key);
            }
        }

        public void Remove(EventHandler<T> listener)
        {
            m_Listeners.Remove(listener);
        }

        /// <summary>
        /// Notifies the listeners of the key, then the listeners of all keys. Listeners may add or
        /// remove listeners meanwhile; an exception of a listener ends the notification and is
        /// passed on.
        /// </summary>
        public void Notify(string key, T e)
        {
            var listeners = new List<EventHandler<T>>();
            List<EventHandler<T>> keyListeners;
            if (key != null && m_ListenersByKey.TryGetValue(key, out keyListeners))
            {
                listeners.AddRange(keyListeners);
            }
            listeners.AddRange(m_Listeners);

            if (m_Log.IsDebugEnabled)
            {
                m_Log.DebugFormat(CultureInfo.InvariantCulture, "Notifying {0} listener(s) of '{1}'.", listeners.Count, key);
            }

            foreach (EventHandler<T> listener in listeners)
            {
                listener(this, e);
            }
        }
    }
}
