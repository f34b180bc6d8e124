using System.Collections.Generic;
using System.Linq;

namespace Vellalia.Umberto.Material.UI
{
    /// <summary>
    /// Gives a new material a value for each property specification the edition offers it.
    /// </summary>
    public abstract class MaterialPropertyMaterialInitialization : IMaterialInitialization
    {
        /// <summary>
        /// A specification the material already has a value for is skipped.
        /// </summary>
        public void Initialize(IMaterial material)
        {
            var propertySpecificationRepository = material.DomainModelStore.GetDomainRepository<IPropertySpecificationRepository>();
            foreach (IPropertySpecification propertySpecification in GetPropertySpecifications(material, propertySpecificationRepository).ToList())
            {
                if (material.Properties.Any(p => p.SpecificationGuid == propertySpecification.Guid))
                    continue;

                IMaterialProperty materialProperty = material.AddProperty(propertySpecification);
                MaterialPropertyCreated(material, materialProperty);
            }
        }

        protected abstract IEnumerable<IPropertySpecification> GetPropertySpecifications(IMaterial material, IPropertySpecificationRepository propertySpecificationRepository);

        protected abstract void MaterialPropertyCreated(IMaterial material, IMaterialProperty matProp);
    }
}
