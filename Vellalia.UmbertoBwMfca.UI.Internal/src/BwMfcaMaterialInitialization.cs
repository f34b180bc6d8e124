/*
 * Takes part in initializing a material's properties: every material-scope property specification
 * is offered for the material, and when the emission-type property is created for a material in an
 * emission group, it starts out true.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Vellalia.Umberto.Material;
using Vellalia.Umberto.Material.UI;

namespace Vellalia.UmbertoBwMfca.UI.Internal
{
	[Extension(
		Constants.Extensions.MaterialPropertyMaterialInitialization,
		Constants.Bundles.Internal,
		"vellalia.umberto.material.ui.points.materialInitializations",
		typeof(BwMfcaMaterialInitialization))]
	public class BwMfcaMaterialInitialization : MaterialPropertyMaterialInitialization
	{
		protected override IEnumerable<IPropertySpecification> GetPropertySpecifications(
			IMaterial material,
			IPropertySpecificationRepository propertySpecificationRepository)
		{
			return propertySpecificationRepository.AllForScope(MaterialPropertyScope.Material);
		}

		protected override void MaterialPropertyCreated(IMaterial material, IMaterialProperty matProp)
		{
			// Other properties, and materials outside emission groups, are left unchanged here.
			if (material.Group.IsEmissionGroup
				&& Vellalia.Umberto.Material.Constants.MaterialEmissionTypePropertySpecificationGuidInstance
					== matProp.SpecificationGuid)
			{
				matProp.BooleanValue = true;
			}
		}
	}
}
