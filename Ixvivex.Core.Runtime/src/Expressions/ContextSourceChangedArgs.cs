using System;

namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Event args for when a certain context source has changed.
    /// </summary>
    public class ContextSourceChangedArgs : EventArgs
    {
        /// <summary>
        /// Set once by the constructor; a null name is accepted as is.
        /// </summary>
        private readonly string m_SourceName;

        /// <summary>
        /// Constructor accepting a source name.
        /// </summary>
        /// <param name="sourceName">
        /// The name of the object that changed.
        /// </param>
        public ContextSourceChangedArgs(string sourceName)
        {
            m_SourceName = sourceName;
        }

        /// <summary>
        /// The name of the changed source.
        /// </summary>
        public string SourceName
        {
            get { return m_SourceName; }
        }
    }
}
