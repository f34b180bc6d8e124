/*
 * Builds the default EfficiencyPlus project structure and is registered as the instance builder
 * under the EfficiencyPlus project builder id. After the inherited property setup, it creates a
 * root cost type group holding three cost type groups, then a material-loss group under the
 * inherited RootMaterialGroup, and finally the default material groups. Four of those groups nest
 * under the loss group and the rest sit directly under the root material group. The root cost type
 * group is kept in a field so that a later step can attach children to it. The saveInstance flag
 * is passed unchanged to every group builder call.
 */
using Ixvivex.DomainModel;
using Vellalia.Umberto.MasterData;
using Vellalia.Umberto.Project;
using System;
using Vellalia.Umberto.Material;

namespace Vellalia.Umberto.EfficiencyPlus.UI.Internal
{
	/// <summary>
	/// Default project builder for EfficiencyPlus.
	/// </summary>
	[DomainInstanceBuilder(Constants.Builders.EfficiencyPlusProjectBuilderId, Constants.Bundles.Internal, typeof(IProjectBuilder), typeof(EfficiencyPlusProjectBuilder))]
	sealed class EfficiencyPlusProjectBuilder : MasterDataProjectBuilder
	{
		#region Private fields

		/// <summary>
		/// Stays null until BuildRootCostTypeGroup runs inside InitProperties and is only read
		/// after that point.
		/// </summary>
		private IMaterialGroup m_RootCostTypeGroup;

		#endregion
		#region Private properties

		/// <summary>
		/// Gets the root cost type.
		/// </summary>
		private IMaterialGroup RootCostTypeGroup => m_RootCostTypeGroup;

		#endregion
		#region Protected/Private methods

		/// <summary>
		/// Gets the default project name.
		/// </summary>
		protected override string GetDefaultProjectName()
		{
			// Appends a fixed suffix to the inherited default, so a base name "Project" becomes
			// "Project (EfficiencyPlus)".
			return base.GetDefaultProjectName() + " (EfficiencyPlus)";
		}

		/// <summary>
		/// Sets the initial project properties.
		/// </summary>
		protected override void InitProperties(IProject project, String name,
			String description, Boolean saveInstance)
		{
			// Runs before any group is built; the material group steps below read the inherited
			// RootMaterialGroup afterwards.
			base.InitProperties(project, name, description, saveInstance);

			// Must come before BuildDefaultCostTypeGroups, because that step reads
			// RootCostTypeGroup, which is null until this call assigns it.
			BuildRootCostTypeGroup(project, saveInstance);
			BuildDefaultCostTypeGroups(project, saveInstance);

			// The loss group is created first and passed on, so the loss subgroups built next have
			// a parent to attach to.
			var materialLossGroup = BuildMaterialLossGroupInRootMaterialGroup(project, saveInstance);
			BuildDefaultMaterialGroups(project, materialLossGroup, saveInstance);
		}

		/// <summary>
		/// Creates the basic structure for cost types for umberto projects.
		/// </summary>
		private void BuildDefaultCostTypeGroups(IProject project, Boolean saveInstance)
		{
			// Each cost type group takes its Guid from the mapper for its own type, so the Guid
			// and the type passed always match.
			MaterialGroupBuilder.BuildCostTypeGroup("Waste management costs", String.Empty, RootCostTypeGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.WasteManagementCosts), MfcaMaterialGroupType.WasteManagementCosts, saveInstance);
			MaterialGroupBuilder.BuildCostTypeGroup("Energy costs", String.Empty, RootCostTypeGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.EnergyCosts), MfcaMaterialGroupType.EnergyCosts, saveInstance);
			MaterialGroupBuilder.BuildCostTypeGroup("System costs", String.Empty, RootCostTypeGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.SystemCosts), MfcaMaterialGroupType.SystemCosts, saveInstance);
		}

		/// <summary>
		/// Builds the root cost type group.
		/// </summary>
		private void BuildRootCostTypeGroup(IProject project, Boolean saveInstance)
		{
			// Passing null as the parent makes this the top of the cost type tree. Unlike the
			// other calls, it passes no Guid or type.
			m_RootCostTypeGroup = MaterialGroupBuilder.BuildCostTypeGroup(PublicResources.RootCostTypeGroupName,
				PublicResources.RootCostTypeGroupDescription, null, project, saveInstance);
		}

		/// <summary>
		/// Builds the material loss group in the root material group.
		/// </summary>
		private IMaterialGroup BuildMaterialLossGroupInRootMaterialGroup(IProject project, Boolean saveInstance)
		{
			// Hangs under RootMaterialGroup and takes the mapper Guid for MaterialLosses; the
			// subgroups use their own fixed Guids so they do not repeat this one.
			return MaterialGroupBuilder.BuildMaterialGroup(PublicResources.MaterialLossesGroupName,
				String.Empty, RootMaterialGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.MaterialLosses),
				MfcaMaterialGroupType.MaterialLosses, saveInstance);
		}

		/// <summary>
		/// Builds the default material groups for efficiencyplus projects.
		/// </summary>
		private void BuildDefaultMaterialGroups(IProject project, IMaterialGroup materialLossGroup, Boolean saveInstance)
		{
			// Groups with a distinct type use the mapper Guid for that type as their identity.
			MaterialGroupBuilder.BuildMaterialGroup("Raw, auxiliary and operating materials", String.Empty, RootMaterialGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.RawAndAuxiliaryMaterials),
				MfcaMaterialGroupType.RawAndAuxiliaryMaterials, saveInstance);

			MaterialGroupBuilder.BuildMaterialGroup("Intermediate goods", String.Empty, RootMaterialGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.IntermediateGoods),
				MfcaMaterialGroupType.IntermediateGoods, saveInstance);

			MaterialGroupBuilder.BuildMaterialGroup("Energy", String.Empty, RootMaterialGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.Energy),
				MfcaMaterialGroupType.Energy, saveInstance);

			// Loss subgroups share the MaterialLosses type with their parent, so each carries
			// its own fixed Guid instead of a mapper Guid, which would repeat the parent's.
			MaterialGroupBuilder.BuildMaterialGroup("Waste", String.Empty, materialLossGroup, project,
				new Guid("D299D2CB-17F0-46B5-81F7-6FD6FC765E0D"), MfcaMaterialGroupType.MaterialLosses, saveInstance);

			MaterialGroupBuilder.BuildMaterialGroup("Wastewater", String.Empty, materialLossGroup, project,
				new Guid("1E6A39B7-2624-4326-B86F-08DC05547B7C"), MfcaMaterialGroupType.MaterialLosses, saveInstance);

			// Built directly under RootMaterialGroup with the Emission type, so it is not one of
			// the loss subgroups.
			MaterialGroupBuilder.BuildMaterialGroup("Emissions", String.Empty, RootMaterialGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.Emission), MfcaMaterialGroupType.Emission,
				saveInstance);

			MaterialGroupBuilder.BuildMaterialGroup("Products", String.Empty, RootMaterialGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.Product),
				MfcaMaterialGroupType.Product, saveInstance);

			// Although it comes after Products in call order, its parent is materialLossGroup, so
			// it lands beside Waste and Wastewater.
			MaterialGroupBuilder.BuildMaterialGroup("Defects", String.Empty, materialLossGroup, project,
				new Guid("DA6B3B2E-E859-4A26-96D9-A74625D8BFA1"), MfcaMaterialGroupType.MaterialLosses, saveInstance);

			MaterialGroupBuilder.BuildMaterialGroup("Miscellaneous", String.Empty, materialLossGroup, project,
				new Guid("C3B90698-38EC-4EE9-8B46-E44BE98BA577"), MfcaMaterialGroupType.MaterialLosses, saveInstance);

			// Unavoidable waste 
			MaterialGroupBuilder.BuildMaterialGroup("Unavoidable waste", String.Empty, RootMaterialGroup, project,
				MaterialGroupGuidToGroupTypeMapper.GetGuid(MfcaMaterialGroupType.UnavoidableWaste),
				MfcaMaterialGroupType.UnavoidableWaste, saveInstance);
		}

		#endregion
	}
}
