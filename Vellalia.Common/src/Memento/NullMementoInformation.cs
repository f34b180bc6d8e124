namespace Vellalia.Common.Memento
{
    /// <summary>
    /// Summary description for NullMementoInformation.
    /// </summary>
    public class NullMementoInformation : IMementoInformation
    {
        /// <summary>
        /// ToString returns this fixed text, so a missing information is still displayable.
        /// </summary>
        private const string NULL_TOSTRING_TEXT = "No Information";

        public NullMementoInformation()
            : base()
        {
        }

        /// <summary>
        /// Returns &quot;No Information&quot;.
        /// </summary>
        public override string ToString()
        {
            return NULL_TOSTRING_TEXT;
        }
    }
}
