namespace Ixvivex.UI.WinForms
{
    /// <summary>
    /// Interface for the key filter. Use the Filter.PreFilterKeyMessage to implement your own logic.
    /// </summary>
    public interface IKeyFilter
    {
        /// <summary>
        /// Filters a key message matching the given condition
        /// </summary>
        /// <param name="condition">the condition the filtered message matched</param>
        /// <returns>true, for messages and key events you want to swallow and not be processed</returns>
        bool PreFilterKeyMessage(IKeyFilterCondition condition);
    }


    /// <summary>
    /// A key message filter condition variant aggregating information about which condition to react
    /// </summary>
    public interface IKeyFilterCondition
    {
        /// <summary>
        /// Returns a condition for specific message
        /// </summary>
        int Message
        {
            // Window message the filter reacts to, compared as a raw int.
            get;
        }

        /// <summary>
        /// Returns a condition for specific keycode
        /// </summary>
        int Key
        {
            // Key code the filter reacts to, compared as a raw int together with Message.
            get;


        }

    }

    /// <summary>
    /// Service that keeps key filters per condition and routes matching key messages to them while
    /// active.
    /// </summary>
    public interface IKeyFilterService 
    {
        /// <summary>
        /// Enables listening to filtered keys
        /// </summary>
        void Enable();

        /// <summary>
        /// Disables listening to filtered keys
        /// </summary>
        void Disable();

        /// <summary>
        /// Returns whether filter is active
        /// </summary>
        bool IsActive { get;  }

        /// <summary>
        /// Adds a key filter for a condition
        /// </summary>
        void AddKeyFilter(IKeyFilter messageFilter, IKeyFilterCondition condition);

        /// <summary>
        /// Removes KeyFilter
        /// </summary>
        void RemoveKeyFilter(IKeyFilter keyFilter,IKeyFilterCondition condition);
    }

    
}
