/*
 * Holds the string identifiers for grid layouts, bundles, builders, commands and extensions. The
 * builder, command and extension ids are built by concatenating constants onto Bundles.Internal,
 * so changing the bundle name changes all of them.
 */
using System;

namespace Vellalia.Umberto.LCAPlus.UI.Internal
{
    internal static class Constants
    {
        public class GridLayoutConfigurationNames
        {
            public const String BSMfcaResultSummary = "BSMfcaResult_Summary";
            public const String BSClassicResultSummary = "BSMfcaResult_ClassicSummary";
        }

        public static class Builders
        {
            /// <summary>
            /// The constants are concatenated at compile time, so this evaluates to
            /// "Vellalia.Umberto.LCAPlus.ui.internal.builders.lcaPlusProjectBuilder".
            /// </summary>
            public const string LCAPlusProjectBuilderId = Bundles.Internal + ".builders.lcaPlusProjectBuilder";
        }

        public static class Bundles
        {
            public const string Internal = "Vellalia.Umberto.LCAPlus.ui.internal";
        }

        public static class Commands
        {
            public const string NewLCAPlusProjectCommand = Bundles.Internal + ".commands.newLCAPlusProjectDatabaseCommand";
        }

        public static class Extensions
        {
            public const string MaterialPropertyMaterialInitialization = Bundles.Internal + "extensions.materialPropertyMaterialInitialization";

        }

    }
}
