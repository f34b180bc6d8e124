/*
 * Master data record of a property. Its Guid and Scope have internal setters filled by the
 * creating code, such as MasterDataProjectBuilder, which gives the direct emission specification a
 * fixed Guid. Name raises change events so that edits can be observed.
 */
using System;
using System.ComponentModel;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto.Material
{
    [DomainType(BundleConstants.DomainTypes.PropertySpecification, BundleConstants.Bundles.Material, typeof(IPropertySpecification), typeof(PropertySpecification), Name = "Property Specification")]
    public class PropertySpecification : UndoableDomainBase, IPropertySpecification
    {
        private Guid m_Guid;
        private string m_Name;
        private MaterialPropertyScope m_Scope;

        public Guid Guid
        {
            get { return m_Guid; }
            internal set { m_Guid = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        public string Name
        {
            get { return m_Name; }
            set
            {
                RaisePropertyChanging("Name", m_Name, value);
                string oldValue = m_Name;
                m_Name = value;
                RaisePropertyChanged("Name", oldValue, value);
            }
        }

        /// <summary>
        /// PropertySpecificationRepository filters on this property by the name "Scope" in its
        /// criteria, so the two must match.
        /// </summary>
        public MaterialPropertyScope Scope
        {
            get { return m_Scope; }
            internal set { m_Scope = value; }
        }
    }
}
