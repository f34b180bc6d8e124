namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
  using System;

  public static class Constants
  {
    public const String BundleId = "ixvivex.ui.workbench.weifenLuoIntegration";

    public const String WorkbenchLayoutNavigatorId = "ixvivex.ui.workbench.weifenluoIntegration.navigator.configurations.workbenchLayoutNavigator";

    public const String PageLayoutProvider = "ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider";


    public static class PreferenceStores
    {
      public const String DockPanelSuitePreferenceStoreId = "ixvivex.ui.workbench.dockPanelSuiteIntegration.preferenceStore.dockPanel";
      public const String DockPanelSkinPreferenceStoreId = "ixvivex.ui.workbench.dockPanelSuiteIntegration.preferenceStore.dockPanelSkin";
    }

    public static class Defaults
    {
      public const Int32 DefaultToolBarStackOrder = 0;
      public const Int32 DefaultToolbarOffset = 0;
      /// <summary>
      /// This value is the share of the panel that a dock window gets, so 0.25 gives a quarter of
      /// the panel's width or height.
      /// </summary>
      public const Double DefaultDockWindowPortion = 0.25;
    }

    public static class Factories
    {
      public const String DockToolStripFactoryId = "ixvivex.ui.workbench.weifenLuoIntegration.dockToolStripFactory";
    }

    public static class Decorators
    {
      public static class Hierarchy
      {
        /// <summary>
        /// Couples the <see cref="DockWindow"/> and the <see cref="DockPanel"/
        /// </summary>
        public const String DockWindow2DockPanel = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.dockWindow2DockPanel";

        /// <summary>
        /// Couples the <see cref="FloatWindow"/> and the <see cref="DockPanel"/
        /// </summary>
        public const String FloatWindow2DockPanel = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.floatWindow2DockPanel";

        /// <summary>
        /// Couples the <see cref="DockPane"/> and the <see cref="DockPane"/
        /// </summary>
        public const String DockPane2DockPane = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.dockPane2DockPane";

        /// <summary>
        /// Couples the <see cref="DockPane"/> and the <see cref="DockWindow"/
        /// </summary>
        public const String DockPane2DockWindow = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.dockPane2DockWindow";

        /// <summary>
        /// Couples the <see cref="DockPane"/> and the <see cref="FloatPanel"/
        /// </summary>
        public const String DockPane2FloatWindow = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.dockPane2FloatPanel";

        /// <summary>
        /// Couples the <see cref="DockContent"/> and the <see cref="DockPane"/
        /// </summary>
        public const String DockContent2DockPane = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.dockContent2DockPane";

        /// <summary>
        /// Couples the <see cref="DockPanel2IPage"/> and the <see cref="IPage"/
        /// </summary>
        public const String DockPanel2IPage = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.dockPanel2IPage";

        /// <summary>
        /// Couples the <see cref="ToolStripPanel"/> and the <see cref="DockPanelPage"/
        /// </summary>
        public const String ToolStripPanel2DockPanelPage = "ixvivex.ui.workbench.weifenLuoIntegration.hierarchy.toolStripPanel2DockPanelPage";

        /// <summary>
        /// Couples the <see cref="ToolStripRow"/> and the <see cref="ToolStripPanel"/
        /// </summary>
        public const String ToolStripRow2ToolStripPanel = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.toolStripRow2ToolStripPanel";

        /// <summary>
        /// Couples the <see cref="DockToolStrip"/> and the <see cref="ToolStripPanelRow"/
        /// </summary>
        public const String DockToolStrip2ToolStripPanelRow = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.dockToolStrip2ToolStripPanelRow";

        /// <summary>
        /// Couples the <see cref="SelectedViewPart2DockPanelLayoutProvider"/> and the <see cref="DockPanelLayoutProvider"/
        /// </summary>
        public const String SelectedViewPart2DockPanelLayoutProvider = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.selectedViewPart2DockPanelLayoutProvider";

        /// <summary>
        /// Couples the <see cref="AvailableViewParts2DockPanelLayoutProvider"/> and the <see cref="DockPanelLayoutProvider"/
        /// </summary>
        public const String AvailableViewParts2DockPanelLayoutProvider = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.availableViewParts2DockPanelLayoutProvider";

        /// <summary>
        /// Couples the <see cref="VisibleViewParts2DockPanelLayoutProvider"/> and the <see cref="DockPanelLayoutProvider"/
        /// </summary>
        public const String VisibleViewParts2DockPanelLayoutProvider = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.visibleViewParts2DockPanelLayoutProvider";
        /// <summary>
        /// Used by HiddenContents2DockPanelPage as its Id.
        /// </summary>
        public const string HiddenContents2DockPanelPage = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.hiddenContents2DockPanelPage";
        public const string ToolStripItem2DockToolStrip = "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.toolStripItem2DockToolStrip";
      }
    }
  }
}
