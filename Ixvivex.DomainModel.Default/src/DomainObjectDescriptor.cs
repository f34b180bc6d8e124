/*
 * Read-only PropertyDescriptor that shows one collection element as a pseudo-property named by the
 * element's ToString and carrying its type's custom attributes. It is built by
 * DomainCollectionConverter.GetProperties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.Default
{
    public sealed class DomainObjectDescriptor : PropertyDescriptor
    {
        private readonly object m_DomainInstance;
        private readonly IEnumerable m_DomainCollection;

        /// <summary>
        /// A null element fails here, since ToString is called on it.
        /// </summary>
        public DomainObjectDescriptor(object domainInstance, IEnumerable enumerable)
            : base(domainInstance.ToString(), Utils.GetCustomAttributes(domainInstance.GetType(), true))
        {
            m_DomainInstance = domainInstance;
            m_DomainCollection = enumerable;
        }

        #region PropertyDescriptor Members

        /// <summary>
        /// The component is the collection itself, so the runtime collection type is reported.
        /// </summary>
        public override Type ComponentType
        {
            get { return m_DomainCollection.GetType(); }
        }

        public override Type PropertyType
        {
            get { return m_DomainInstance.GetInstanceType(); }
        }

        /// <summary>
        /// Ignores the component and always returns the element captured at construction.
        /// </summary>
        public override object GetValue(object component)
        {
            return m_DomainInstance;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// The descriptor is read-only: SetValue and ResetValue do nothing, and reset and
        /// serialization are both reported as unavailable.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        #endregion
    }
}
