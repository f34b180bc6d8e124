/*
 * Holds string identifiers for the navigator bundles, factory, extension points and default icon.
 */
namespace Ixvivex.UI.Navigator 
{
	public static class NavigatorConstants
	{
		public const string ApiBundleId = "ixvivex.ui.navigator";
		public const string InternalBundleId = "ixvivex.ui.navigator.internal";

		public const string NavigatorFactoryId = "ixvivex.ui.navigator.navigatorFactory";

		/// <summary>
		/// Built by appending a suffix to ApiBundleId, so renaming that id also changes both
		/// extension point ids.
		/// </summary>
		public const string NavigatorTypeExtensionPointId = ApiBundleId + ".navigatorControlTypePoint";
		public const string NavigatorConfigurationExtensionPointId = ApiBundleId + ".contentConfigurationPoint";

		public const string DefaultNavigatorIconId = "defaulticons.help.png";

		/// <summary>
		/// Both navigator ids are built from InternalBundleId in the same way.
		/// </summary>
		public const string DefaultNavigatorId		= InternalBundleId + ".defaultNavigator";
		public const string SearchableNavigatorId	= InternalBundleId + ".searchableNavigator"; 		
	}
}
