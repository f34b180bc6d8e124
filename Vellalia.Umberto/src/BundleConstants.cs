/*
 * Holds the string ids of this assembly's bundles. The ids of its domain types, extensions and
 * extension points are built from them by appending a dotted suffix. Attributes such as
 * DomainType, Extension and LabelDecorator refer to these constants, so changing one changes what
 * the attributes register under.
 */
namespace Vellalia.Umberto
{
    /// <summary>
    /// Ids of the bundles, domain types and extensions of this assembly; registrations and lookups
    /// must use the same strings.
    /// </summary>
    internal static class BundleConstants
    {
        public static class Bundles
        {
            public const string Material = "vellalia.umberto.material";
            public const string MaterialUI = "vellalia.umberto.material.ui";
            public const string Project = "vellalia.umberto.project";
            public const string MaterialFlowNetwork = "vellalia.umberto.materialflownetwork";
            public const string WorkbenchUI = "vellalia.umberto.workbench.ui";
        }

        /// <summary>
        /// Each domain type id is its bundle id plus a suffix, e.g. Material gives
        /// "vellalia.umberto.material.material".
        /// </summary>
        public static class DomainTypes
        {
            public const string Material = Bundles.Material + ".material";
            public const string MaterialGroup = Bundles.Material + ".materialGroup";
            public const string MaterialProperty = Bundles.Material + ".materialProperty";
            public const string PropertySpecification = Bundles.Material + ".propertySpecification";
            public const string Project = Bundles.Project + ".project";
            public const string Model = Bundles.MaterialFlowNetwork + ".model";
            public const string TransitionSpecification = Bundles.MaterialFlowNetwork + ".transitionSpecification";
            public const string TransitionStandardVariable = Bundles.MaterialFlowNetwork + ".transitionStandardVariable";
        }

        public static class Extensions
        {
            /// <summary>
            /// PropertySpecificationRepository also returns this same string as its Id.
            /// </summary>
            public const string PropertySpecificationRepository = Bundles.Material + ".propertySpecificationRepository";
            public const string TransitionVariableRepository = Bundles.MaterialFlowNetwork + ".transitionVariableRepository";
            public const string ProjectLifecycleSupport = Bundles.Project + ".projectLifecycleSupport";
            public const string PartRegistryListenerService = Bundles.WorkbenchUI + ".partRegistryListenerService";
        }

        public static class Points
        {
            /// <summary>
            /// This point is built on the material UI bundle id, not the material bundle id.
            /// </summary>
            public const string MaterialInitializations = Bundles.MaterialUI + ".points.materialInitializations";
        }
    }
}
