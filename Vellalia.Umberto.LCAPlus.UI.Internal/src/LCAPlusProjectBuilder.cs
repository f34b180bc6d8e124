/*
 * Builds LCAPlus projects by extending the master-data project builder. After the base property
 * setup, it adds a parentless root cost-type group with three cost groups under it. It then adds a
 * material-loss group under the base root material group, plus ten default material groups split
 * between the root group and the loss group. The order of these steps matters, because later steps
 * use the root cost group stored in a field and the loss group returned by an earlier call.
 */
using Vellalia.Umberto.Material;
using Vellalia.Umberto.MasterData;
using Vellalia.Umberto.Project;
using System;
using static Vellalia.Umberto.LCAPlus.UI.Internal.Constants;

namespace Vellalia.Umberto.LCAPlus.UI.Internal
{
    using Ixvivex.DomainModel;

    /// <summary>
    /// Registers the builder under the id that the new-project command passes to
    /// GetInstanceBuilder, and exposes it as an IProjectBuilder.
    /// </summary>
    [DomainInstanceBuilder(Builders.LCAPlusProjectBuilderId, Bundles.Internal, typeof(IProjectBuilder), typeof(LCAPlusProjectBuilder))]
    internal sealed class LCAPlusProjectBuilder : MasterDataProjectBuilder
    {
        /// <summary>
        /// Set by BuildRootCostTypeGroup on each InitProperties call and null until then. It is
        /// replaced on every call, so the default cost groups always attach to the most recently
        /// built project's root.
        /// </summary>
        private IMaterialGroup m_RootCostTypeGroup;

        private IMaterialGroup RootCostTypeGroup { get { return m_RootCostTypeGroup; } }

        /// <summary>
        /// If the base returns "Project", the result is "Project (LCAPlus)".
        /// </summary>
        protected override String GetDefaultProjectName()
        {
            return base.GetDefaultProjectName() + " (LCAPlus)";
        }

        protected override void InitProperties(IProject project, String name, String description, bool saveInstance)
        {
            base.InitProperties(project, name, description, saveInstance);
            // This call must come before BuildDefaultCostTypeGroups, which reads RootCostTypeGroup
            // as the parent and would otherwise get null or a previous project's group.
            BuildRootCostTypeGroup(project, saveInstance);
            BuildDefaultCostTypeGroups(project, saveInstance);
            var materialLossGroup = BuildMaterialLossGroupInRootMaterialGroup(project, saveInstance);
            BuildDefaultMaterialGroups(project, materialLossGroup, saveInstance);
        }

        private void BuildDefaultCostTypeGroups(IProject project, bool saveInstance)
        {
            // Each cost group takes its GUID from the mapper for the same type it is given, so the
            // GUID and the group type always match.
            base.MaterialGroupBuilder.BuildCostTypeGroup("Waste management costs", String.Empty, RootCostTypeGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.WasteManagementCosts), MfcaMaterialGroupType.WasteManagementCosts, saveInstance);
            base.MaterialGroupBuilder.BuildCostTypeGroup("Energy costs", String.Empty, RootCostTypeGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.EnergyCosts), MfcaMaterialGroupType.EnergyCosts, saveInstance);
            base.MaterialGroupBuilder.BuildCostTypeGroup("System costs", String.Empty, RootCostTypeGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.SystemCosts), MfcaMaterialGroupType.SystemCosts, saveInstance);
        }

        private void BuildRootCostTypeGroup(IProject project, bool saveInstance)
        {
            // A null parent makes this a top-level cost group, and this overload takes no explicit
            // GUID or group type.
            m_RootCostTypeGroup = base.MaterialGroupBuilder.BuildCostTypeGroup(PublicResources.RootCostTypeGroupName, PublicResources.RootCostTypeGroupDescription, null, project, saveInstance);
        }

        private IMaterialGroup BuildMaterialLossGroupInRootMaterialGroup(IProject project, bool saveInstance)
        {
            // The loss group already takes the mapper GUID for MaterialLosses, which is why its
            // child groups below need their own GUIDs.
            return base.MaterialGroupBuilder.BuildMaterialGroup(PublicResources.MaterialLossesGroupName, String.Empty, base.RootMaterialGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.MaterialLosses), MfcaMaterialGroupType.MaterialLosses, saveInstance);
        }

        private void BuildDefaultMaterialGroups(IProject project, IMaterialGroup materialLossGroup, bool saveInstance)
        {
            // Six groups go under the base root material group, each with its mapper GUID. Waste,
            // Wastewater, Defects and Miscellaneous go under the loss group with type
            // MaterialLosses. They use fixed GUIDs because the mapper GUID for that type would
            // give them the same GUID as their parent.
            base.MaterialGroupBuilder.BuildMaterialGroup("Raw, auxiliary and operating materials", String.Empty, base.RootMaterialGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.RawAndAuxiliaryMaterials), MfcaMaterialGroupType.RawAndAuxiliaryMaterials, saveInstance);
            base.MaterialGroupBuilder.BuildMaterialGroup("Intermediate goods", String.Empty, base.RootMaterialGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.IntermediateGoods), MfcaMaterialGroupType.IntermediateGoods, saveInstance);
            base.MaterialGroupBuilder.BuildMaterialGroup("Energy", String.Empty, base.RootMaterialGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.Energy), MfcaMaterialGroupType.Energy, saveInstance);
            base.MaterialGroupBuilder.BuildMaterialGroup("Waste", String.Empty, materialLossGroup, project, new Guid("D299D2CB-17F0-46B5-81F7-6FD6FC765E0D"), MfcaMaterialGroupType.MaterialLosses, saveInstance);
            base.MaterialGroupBuilder.BuildMaterialGroup("Wastewater", String.Empty, materialLossGroup, project, new Guid("1E6A39B7-2624-4326-B86F-08DC05547B7C"), MfcaMaterialGroupType.MaterialLosses, saveInstance);
            base.MaterialGroupBuilder.BuildMaterialGroup("Emissions", String.Empty, base.RootMaterialGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.Emission), MfcaMaterialGroupType.Emission, saveInstance);
            base.MaterialGroupBuilder.BuildMaterialGroup("Products", String.Empty, base.RootMaterialGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.Product), MfcaMaterialGroupType.Product, saveInstance);
            base.MaterialGroupBuilder.BuildMaterialGroup("Defects", String.Empty, materialLossGroup, project, new Guid("DA6B3B2E-E859-4A26-96D9-A74625D8BFA1"), MfcaMaterialGroupType.MaterialLosses, saveInstance);
            base.MaterialGroupBuilder.BuildMaterialGroup("Miscellaneous", String.Empty, materialLossGroup, project, new Guid("C3B90698-38EC-4EE9-8B46-E44BE98BA577"), MfcaMaterialGroupType.MaterialLosses, saveInstance);
            base.MaterialGroupBuilder.BuildMaterialGroup("Unavoidable waste", String.Empty,  base.RootMaterialGroup, project, MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.UnavoidableWaste),  MfcaMaterialGroupType.UnavoidableWaste, saveInstance);
        }
    }
}
