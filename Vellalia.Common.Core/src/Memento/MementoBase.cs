using System;

namespace Vellalia.Common.Core.Memento
{
    /// <summary>
    /// Abstract class implements the memento behaviour
    /// </summary>
    public abstract class MementoBase : IMemento
    {
        /// <summary>
        /// Starts as a null-object information, so Information is never null unless a caller sets
        /// it to null.
        /// </summary>
        protected IMementoInformation m_Information;

        #region Constructors

        public MementoBase()
        {
            m_Information = new NullMementoInformation();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets information about the saved object
        /// </summary>
        public virtual IMementoInformation Information
        {
            get { return m_Information; }
            set { m_Information = value; }
        }

        /// <summary>
        /// Type of saved object
        /// </summary>
        public abstract Type SavedType { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates an instance from a memento
        /// </summary>
        /// <typeparam name="T">Type to restore</typeparam>
        /// <returns>The restored object as T</returns>
        public T CreateRelatedInstance<T>()
            where T : IMementoSupporter
        {
            // Requires a public parameterless constructor on T; the memento itself is handed to
            // the new instance to restore its state.
            T instance = Activator.CreateInstance<T>();
            instance.Memento = this;

            return instance;
        }


        public object CreateRelatedInstance(params object[] args)
        {
            // The arguments must match a constructor of SavedType, and that type must implement
            // IMementoSupporter or the cast throws.
            IMementoSupporter instance = (IMementoSupporter) Activator.CreateInstance(SavedType, args);
            instance.Memento = this;

            return instance;
        }


        #endregion
    }
}
