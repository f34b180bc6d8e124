/*
 * Builds a new project preset for MFCA. After the master-data project initialization, it adds a
 * root cost-type group with three cost-type groups below it. It also adds a material-loss group
 * under the inherited root material group, followed by ten material groups: six sit directly under
 * the root material group and four under the material-loss group. The root cost-type group is kept
 * in a field because the later cost-type groups need it as their parent, so the build steps in
 * InitProperties must keep their order.
 */
using Ixvivex.DomainModel;
using Vellalia.Umberto.Material;
using Vellalia.Umberto.Project;
using Vellalia.Umberto.MasterData;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Vellalia.UmbertoBwMfca.UI.Internal
{
    [DomainInstanceBuilder(
        Constants.Builders.BwMfcaProjectBuilderId,
        Constants.Bundles.Internal,
        typeof(IProjectBuilder),
        typeof(BwMfcaProjectBuilder))]
    internal sealed class BwMfcaProjectBuilder : MasterDataProjectBuilder
    {
        /// <summary>
        /// Null until BuildRootCostTypeGroup runs during InitProperties.
        /// </summary>
        private IMaterialGroup m_RootCostTypeGroup;

        private IMaterialGroup RootCostTypeGroup {
            get { return m_RootCostTypeGroup; }
        }

        protected override string GetDefaultProjectName()
        {
            // Appends a fixed suffix to the base default name, e.g. a base name "Project" becomes
            // "Project (bw!MFCA)".
            return base.GetDefaultProjectName() + " (bw!MFCA)";
        }
        
        protected override void InitProperties(IProject project, string name, string description, bool saveInstance)
        {
            base.InitProperties(project, name, description, saveInstance);

            // The root cost-type group has to exist before the default cost-type groups, which are
            // created as its children.
            BuildRootCostTypeGroup(project, saveInstance);
            BuildDefaultCostTypeGroups(project, saveInstance);

            // Built before the default material groups because four of them are nested under it.
            IMaterialGroup materialLossGroup = BuildMaterialLossGroupInRootMaterialGroup(project, saveInstance);

			BuildDefaultMaterialGroups(project, saveInstance, materialLossGroup);
        }

        private void BuildDefaultCostTypeGroups(IProject project, bool saveInstance)
		{
			// Display names are German literals; each group gets a fixed MfcaGroups id, and
			// saveInstance is passed through unchanged.
			MaterialGroupBuilder.BuildCostTypeGroup("Abfallmanagementkosten", string.Empty, RootCostTypeGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.WasteManagementCost, saveInstance);
			MaterialGroupBuilder.BuildCostTypeGroup("Energiekosten", string.Empty, RootCostTypeGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.EnergyCost, saveInstance);
			MaterialGroupBuilder.BuildCostTypeGroup("Systemkosten", string.Empty, RootCostTypeGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.SystemCost, saveInstance);
		}

		private void BuildRootCostTypeGroup(IProject project, bool saveInstance)
		{
			// No parent and no fixed group id are given, so this group sits at the top of the
			// cost-type hierarchy; its name and description come from resources.
			m_RootCostTypeGroup = MaterialGroupBuilder.BuildCostTypeGroup(PublicResources.RootCostTypeGroupName, PublicResources.RootCostTypeGroupDescription, null, project, saveInstance);
		}

		private IMaterialGroup BuildMaterialLossGroupInRootMaterialGroup(IProject project, bool saveInstance)
		{
			// Placed under the inherited RootMaterialGroup with the MaterialLoss id, and returned
			// to serve as the parent for the loss-type groups.
			var materialLossMaterialGroup = MaterialGroupBuilder.BuildMaterialGroup(
				PublicResources.MaterialLossesGroupName,
				string.Empty,
				RootMaterialGroup,
				project,
				Vellalia.Umberto.Material.Constants.MfcaGroups.Id.MaterialLoss,
				saveInstance);

			return materialLossMaterialGroup;
		}

		private void BuildDefaultMaterialGroups(IProject project, bool saveInstance, IMaterialGroup materialLossGroup)
		{
            MaterialGroupBuilder.BuildMaterialGroup("Roh-, Hilfs - und  Betriebsstoffe", string.Empty, RootMaterialGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.RawMaterials, saveInstance);
			MaterialGroupBuilder.BuildMaterialGroup("Zwischenprodukte", string.Empty, RootMaterialGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.Intermediates, saveInstance);
			MaterialGroupBuilder.BuildMaterialGroup("Energie", string.Empty, RootMaterialGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.Energy, saveInstance);
			// Waste, waste water, production waste and miscellaneous go under the material-loss
			// group; the rest sit under the root material group.
			MaterialGroupBuilder.BuildMaterialGroup("Abfälle", string.Empty, materialLossGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.Waste, saveInstance);
			MaterialGroupBuilder.BuildMaterialGroup("Abwasser", string.Empty, materialLossGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.WasteWater, saveInstance);
			MaterialGroupBuilder.BuildMaterialGroup("Emissionen", string.Empty, RootMaterialGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.Emissions, saveInstance);
			MaterialGroupBuilder.BuildMaterialGroup("Ausschuss", string.Empty, materialLossGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.ProductionWaste, saveInstance);
			MaterialGroupBuilder.BuildMaterialGroup("Sonstiges", string.Empty, materialLossGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.Miscellaneous, saveInstance);
			MaterialGroupBuilder.BuildMaterialGroup("Unvermeidbare Verluste", string.Empty, RootMaterialGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.UnavoidableWaste, saveInstance);
			MaterialGroupBuilder.BuildMaterialGroup("Produkte", string.Empty, RootMaterialGroup, project, Vellalia.Umberto.Material.Constants.MfcaGroups.Id.Products, saveInstance);
        }
    }
}
