using System;

namespace Vellalia.Common.Core.Memento
{
    /// <summary>
    /// This class implements a null object memento
    /// </summary>
    public class NullMemento : IMemento
    {
        #region IMemento Members

        /// <summary>
        /// Information - No Information
        /// </summary>
        public IMementoInformation Information
        {
            // Returns a new instance on every read; assignments are ignored.
            get { return new NullMementoInformation(); }
            set { }
        }

        /// <summary>
        /// SavedType - Get Null always
        /// </summary>
        public Type SavedType
        {
            // Callers that build instances from SavedType must handle null here.
            get { return null; }
        }

        /// <summary>
        /// Throw System.NotSupportedException exception!
        /// </summary>
        public object CreateRelatedInstance(params object[] parameter)
        {
            // Both factory methods throw because a null memento has no state or type to restore.
            throw new NotSupportedException
                ("Create related instance is not supported for NullMemento.");
        }

        /// <summary>
        /// Throw System.NotSupportedException exception! 
        /// </summary>
        public T CreateRelatedInstance<T>() where T : IMementoSupporter
        {
            throw new NotSupportedException
                ("Create related instance is not supported for NullMemento.");
        }

        #endregion
    }
}
