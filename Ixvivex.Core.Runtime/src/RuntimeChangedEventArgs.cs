#region Using Directives

using System;
using Ixvivex.Core.Runtime.CodeAnalysis;

#endregion


namespace Ixvivex.Core.Runtime {

    /// <summary>
    /// Provides data for runtime changed events.
    /// </summary>
    [Experimental( "Needs review." )]
    public class RuntimeChangedEventArgs : EventArgs {
        /// <summary>
        /// Initializes a new instance of the RuntimeChangedEventArgs class.
        /// </summary>
        /// <param name="message">Additional text given to the runtime event; can be <see langword="null"/>.</param>
        /// <param name="eventType">Determines the type of event</param> 
        public RuntimeChangedEventArgs( string message, EventType eventType ) {
            // Both values are set once here. The private setters keep them fixed for every handler
            // that receives the same instance.
            Message = message;
            // Service.Start raises this with EventType.Started before its derived start logic
            // runs.
            EventType = eventType;
        }

        /// <summary>
        /// Gets additional text given to the runtime event.
        /// </summary>
        public string Message {
            get { return m_Message; }
            private set { m_Message = value; }
        }

        /// <summary>
        /// Gets the <see cref="EventType" /> identification of the event.
        /// </summary>
        public EventType EventType {
            get { return m_EventType; }
            private set { m_EventType = value; }
        }

        #region Fields

        private string m_Message;

        private EventType m_EventType;

        #endregion
    }
}
