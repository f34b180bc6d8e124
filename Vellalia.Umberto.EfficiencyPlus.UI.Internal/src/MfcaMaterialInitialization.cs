using Vellalia.Umberto.Material;
using System.Collections.Generic;
using Vellalia.Umberto.Material.UI;
using Ixvivex.Core.Runtime;

namespace Vellalia.Umberto.EfficiencyPlus.UI.Internal
{
	/// <summary>
	/// The default MaterialInitialization implementation for EfficiencyPlus
	/// </summary>
	[Extension(Constants.Extensions.MaterialPropertyMaterialInitialization, Constants.Bundles.Internal, "vellalia.umberto.material.ui.points.materialInitializations")]
	public class MfcaMaterialInitialization : MaterialPropertyMaterialInitialization
	{
		#region Protected methods

		/// <summary>
		/// Gets the property specifications.
		/// </summary>
		protected override IEnumerable<IPropertySpecification> GetPropertySpecifications(IMaterial material, IPropertySpecificationRepository propertySpecificationRepository)
		{
			// Every material-scope specification is returned, whatever the material, so all
			// materials get the same property set.
			return propertySpecificationRepository.AllForScope(MaterialPropertyScope.Material);
		}

		/// <summary>
		/// Materials the property created.
		/// Sets IsEmission to default value 'true' when it is an emission
		/// </summary>
		protected override void MaterialPropertyCreated(IMaterial material, IMaterialProperty matProp)
		{
			// Both conditions are needed: only the emission-type property of a material in an
			// emission group is set; all other properties keep their defaults.
			if (material.Group.IsEmissionGroup && Vellalia.Umberto.Material.Constants.MaterialEmissionTypePropertySpecificationGuidInstance == matProp.SpecificationGuid)
			{
				matProp.BooleanValue = true;
			}
		}

		#endregion
	}
}
