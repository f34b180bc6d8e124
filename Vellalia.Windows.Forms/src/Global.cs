using System;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// Global stores all the global variables.
    /// </summary>
    public sealed class Global
    {

        /// <summary>
        /// Static, so one value is shared by the whole process.
        /// </summary>
        private static object m_Current;
        public static event CurrentChangedEventHandler CurrentChanged;
        
        private static void fireCurrentChanged()
        {
            // The sender is null; subscribers get the new value through the event args.
            if (CurrentChanged != null)
                CurrentChanged.Invoke(null,new CurrentSettingChangedEventArgs(Current));
        }
      
        /// <summary>
        /// Gets the currently set current object in the global variable.
        /// When setting a new value the event CurrentChanged is fired which
        /// will be caught by all subscribers. Enables a one to many communication
        /// between objects with a dependency to the parent object.
        /// </summary>
        public static object Current
        {
            get { return m_Current; }
            set
            {           
                // object.Equals handles null and value equality, so assigning an equal value
                // raises no event.
                if (!object.Equals(value,m_Current))
                {   
                    m_Current = value;
                    fireCurrentChanged();
                }
            }
        }
 
    }

    public class CurrentSettingChangedEventArgs : EventArgs
    {
        public readonly object Current;

        public CurrentSettingChangedEventArgs(object current)
        {
            Current = current;
        }
    }

}
