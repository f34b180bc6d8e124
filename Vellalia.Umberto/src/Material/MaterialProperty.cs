/*
 * Stores one boolean value for one material and one property specification, linked by the
 * specification's Guid rather than the object. Material and SpecificationGuid have internal
 * setters that Material.AddProperty fills, and only BooleanValue raises change events.
 */
using System;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto.Material
{
    [DomainType(BundleConstants.DomainTypes.MaterialProperty, BundleConstants.Bundles.Material, typeof(IMaterialProperty), typeof(MaterialProperty), Name = "Material Property")]
    public class MaterialProperty : UndoableDomainBase, IMaterialProperty
    {
        private IMaterial m_Material;
        private Guid m_SpecificationGuid;
        private bool m_BooleanValue;

        public IMaterial Material
        {
            get { return m_Material; }
            internal set { m_Material = value; }
        }

        public Guid SpecificationGuid
        {
            get { return m_SpecificationGuid; }
            internal set { m_SpecificationGuid = value; }
        }

        public bool BooleanValue
        {
            get { return m_BooleanValue; }
            set
            {
                RaisePropertyChanging("BooleanValue", m_BooleanValue, value);
                bool oldValue = m_BooleanValue;
                m_BooleanValue = value;
                RaisePropertyChanged("BooleanValue", oldValue, value);
            }
        }
    }
}
