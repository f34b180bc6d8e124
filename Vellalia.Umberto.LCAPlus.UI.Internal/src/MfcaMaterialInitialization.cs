/*
 * Plugs into the material-initialization extension point to give each material all Material-scope
 * property specifications. When a property is created, it sets the boolean value to true only for
 * the emission-type specification on materials in an emission group.
 */
using System.Collections.Generic;
using Vellalia.Umberto.Material;
using Vellalia.Umberto.Material.UI;
using static Vellalia.Umberto.LCAPlus.UI.Internal.Constants;

namespace Vellalia.Umberto.LCAPlus.UI.Internal
{
    [Ixvivex.Core.Runtime.Extension(Extensions.MaterialPropertyMaterialInitialization, Bundles.Internal, "vellalia.umberto.material.ui.points.materialInitializations", typeof(MfcaMaterialInitialization))]
    public class MfcaMaterialInitialization : MaterialPropertyMaterialInitialization
    {
        protected override IEnumerable<IPropertySpecification> GetPropertySpecifications(IMaterial material, IPropertySpecificationRepository propertySpecificationRepository)
        {
            // The material argument is not used, so every material receives the same full set of
            // Material-scope specifications.
            return propertySpecificationRepository.AllForScope(MaterialPropertyScope.Material);
        }

        protected override void MaterialPropertyCreated(IMaterial material, IMaterialProperty matProp)
        {
            // Both conditions must hold: the material's group is an emission group and the
            // property's specification GUID is the emission-type one. Any other property keeps
            // whatever value it was created with.
            if (material.Group.IsEmissionGroup && Vellalia.Umberto.Material.Constants.MaterialEmissionTypePropertySpecificationGuidInstance == matProp.SpecificationGuid)
            {
                matProp.BooleanValue = true;
            }
        }
    }
}
