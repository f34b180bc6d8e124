/*
 * A persisted material. Its Name, Group and MaterialType setters raise a changing event before the
 * field write and a changed event after it, both carrying the old and new values. AddProperty
 * creates a MaterialProperty through the store's activator, links it back to this material with
 * the specification's Guid, and appends it to the property list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto.Material
{
    [DomainType(BundleConstants.DomainTypes.Material, BundleConstants.Bundles.Material, typeof(IMaterial), typeof(Material), Name = "Material")]
    public class Material : UndoableDomainBase, IMaterial
    {
        private string m_Name;
        private IMaterialGroup m_Group;
        private MaterialType m_MaterialType;
        private MaterialContext m_Context;
        /// <summary>
        /// Created with the object; Properties hands out this list itself, so callers can change it
        /// directly.
        /// </summary>
        private IList<IMaterialProperty> m_Properties = new List<IMaterialProperty>();

        [EditorBrowsable(EditorBrowsableState.Always)]
        public string Name
        {
            get { return m_Name; }
            set
            {
                RaisePropertyChanging("Name", m_Name, value);
                // The old value is kept before the write so the changed event can report both
                // values.
                string oldValue = m_Name;
                m_Name = value;
                RaisePropertyChanged("Name", oldValue, value);
            }
        }

        public IMaterialGroup Group
        {
            get { return m_Group; }
            set
            {
                RaisePropertyChanging("Group", m_Group, value);
                IMaterialGroup oldValue = m_Group;
                m_Group = value;
                RaisePropertyChanged("Group", oldValue, value);
            }
        }

        public MaterialType MaterialType
        {
            get { return m_MaterialType; }
            set
            {
                RaisePropertyChanging("MaterialType", m_MaterialType, value);
                MaterialType oldValue = m_MaterialType;
                m_MaterialType = value;
                RaisePropertyChanged("MaterialType", oldValue, value);
            }
        }

        public MaterialContext Context
        {
            get { return m_Context; }
            // Unlike the other setters, this one raises no change events.
            set { m_Context = value; }
        }

        public IList<IMaterialProperty> Properties
        {
            get { return m_Properties; }
        }

        /// <summary>
        /// Set by the object builder when the material is created or loaded.
        /// </summary>
        [OptionalDependency]
        public IProduct Product { get; set; }

        public IMaterialProperty AddProperty(IPropertySpecification specification)
        {
            // Each call makes a new property, even if one for the same specification already
            // exists; only the specification's Guid is stored, not the specification object.
            var property = DomainModelStore.Activator.CreateAndSetupInstance<IMaterialProperty>(p =>
                {
                    ((MaterialProperty)p).Material = this;
                    ((MaterialProperty)p).SpecificationGuid = specification.Guid;
                });
            m_Properties.Add(property);
            return property;
        }
    }
}
