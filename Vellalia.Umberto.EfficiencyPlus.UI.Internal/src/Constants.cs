using System;
using Ixvivex.Core.Runtime.Parameterization;

namespace Vellalia.Umberto.EfficiencyPlus.UI.Internal
{
	/// <summary>
	/// Ids here must match the strings used in registration attributes; renaming one breaks lookups
	/// such as GetInstanceBuilder.
	/// </summary>
	static class Constants
	{
		public static class Builders
		{
			/// <summary>
			/// The default project builder id for EfficiencyPlus.
			/// </summary>
			public const String EfficiencyPlusProjectBuilderId = "Vellalia.Umberto.EfficiencyPlus.ui.internal.builders.efficiencyPlusProjectBuilder";
		}

		public static class Bundles
		{
			/// <summary>
			/// The internal EfficiencyPlus plugin bundle.
			/// </summary>
			public const String Internal = "Vellalia.Umberto.EfficiencyPlus.ui.internal";
		}

		public static class Commands
		{
			/// <summary>
			/// The identifier of the command to create a new EfficiencyPlus project database.
			/// </summary>
			public const String NewEfficiencyPlusProjectCommand = "Vellalia.Umberto.EfficiencyPlus.ui.internal.commands.newEfficiencyPlusProjectDatabaseCommand";
		}

		public static class Extensions
		{
			/// <summary>
			/// Used as the extension id in MfcaMaterialInitialization's Extension attribute.
			/// </summary>
			public const String MaterialPropertyMaterialInitialization = "Vellalia.Umberto.EfficiencyPlus.ui.internalextensions.materialPropertyMaterialInitialization";
		}

		public class GridLayoutConfigurationNames
		{
			public const String BSMfcaResultSummary = "BSMfcaResult_Summary";
			public const String BSClassicResultSummary = "BSMfcaResult_ClassicSummary";
		}
	}
}
