/*
 * Identifier strings under which this bundle's builder, command and extensions are registered and
 * looked up, plus grid layout configuration names.
 */
namespace Vellalia.UmbertoBwMfca.UI.Internal
{
	internal static class Constants
    {
        public static class Builders
        {
            /// <summary>
            /// Used both to register BwMfcaProjectBuilder and to fetch it in
            /// NewBwMfcaProjectDatabaseCommand.BuildProject.
            /// </summary>
            public const string BwMfcaProjectBuilderId = "vellalia.umbertoBwMfca.ui.internal.builders.bwMfcaProjectBuilder";
        }
            
		public static class Bundles
		{
			public const string Internal = "vellalia.umbertoBwMfca.ui.internal";
		}

		public static class Commands
		{
			public const string NewBwMfcaProjectCommand = "vellalia.umbertoBwMfca.ui.internal.commands.newBwMfcaProjectDatabaseCommand";
		}

		public static class Extensions
		{
			public const string MaterialPropertyMaterialInitialization = "vellalia.umbertoBwMfca.ui.internalextensions.materialPropertyMaterialInitialization";
            /// <summary>
            /// Also returned as the synchronizer's Id property.
            /// </summary>
            public const string MaterialSynchronizer = "vellalia.umbertoBwMfca.ui.internalextensions.materialSynchronizer";
		}

        public class GridLayoutConfigurationNames
        {
            public const string BSMfcaResultSummary = "BSMfcaResult_Summary";
            public const string BSClassicResultSummary = "BSMfcaResult_ClassicSummary";
        }
    }
}
