namespace Vellalia.Common.Core.Memento
{
    /// <summary>
    /// Null object implementation of a memento information. This information
    /// is returned by objects that does not support IMemento interface.
    /// </summary>
    public class NullMementoInformation : IMementoInformation
    {
        /// <summary>
        /// Used as the text when an object provides no real memento information.
        /// </summary>
        private const string NULL_TOSTRING_TEXT = "No Information";

        #region Override the Object overridables

        public override string ToString()
        {
            return NULL_TOSTRING_TEXT;
        }

        #endregion
    }
}
