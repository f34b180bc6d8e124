/*
 * String identifiers for this assembly's bundles, its data-binding service and its property-filter
 * extension point.
 */
namespace Ixvivex.UI.WinForms.DataBinding
{
    public static class DatabindingConstants
    {
        public const string ApiBundleId = "ixvivex.ui.winForms.dataBinding";

        public const string DatabindingServiceId = "ixvivex.ui.winForms.dataBindingdataBindingService";

        public const string InternalBundleId = "ixvivex.ui.winForms.dataBinding.internal";

        public const string DatabindingServiceObjectPropertyFilterExtensionPointId =
            "ixvivex.ui.winForms.dataBinding.objectPropertyFilters";
    }
}
