using System;

namespace Vellalia.Common.Memento
{
    /// <summary>
    /// Summary description for MementoBase.
    /// </summary>
    public abstract class MementoBase : IMemento
    {
        /// <summary>
        /// Starts with a null-object information instead of null.
        /// </summary>
        protected IMementoInformation m_Information;

        public abstract Type SavedType { get; }

        public MementoBase()
        {
            m_Information = new NullMementoInformation();
        }

        /// <summary>
        /// Provides additional information about the memento.
        /// </summary>
        public virtual IMementoInformation Information
        {
            get { return m_Information; }
            set { m_Information = value; }
        }

        /// <summary>
        /// Creates an instance of a class implementing IMementoSupporter, linked to this memento.
        /// </summary>
        /// <typeparam name="T">The type of the instance to be created.</typeparam>
        /// <returns>The newly created instance</returns>
        public T CreateRelatedInstance<T>() where T : IMementoSupporter
        {
            // T needs a public parameterless constructor; the created instance is then linked to
            // this memento.
            T result = (T)Activator.CreateInstance(typeof (T));

            result.Memento = this;
            return result;
        }

        /// <summary>
        /// Creates an instance of a class implementing IMementoSupporter, linked to this memento.
        /// </summary>
        /// <param name="args">parameter to pass to the constructor</param>
        /// <returns>The newly created instance</returns>
        public object CreateRelatedInstance(params object[] args)
        {
            // Instantiates SavedType with the given constructor arguments, which means SavedType
            // has to implement IMementoSupporter or the cast fails.
            IMementoSupporter result = (IMementoSupporter) Activator.CreateInstance(this.SavedType, args);

            result.Memento = this;
            return result;
        }
    }
}
