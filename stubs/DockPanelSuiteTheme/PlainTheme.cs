// Stand-in for a DockPanelSuite theme (the theme packages of DockPanelSuite 3.x are not served): a
// plain theme with an empty skin, whose panes, windows, strips and indicators are the parts that
// DockPanelSuite 3.1.1 itself holds as its built-in default theme.
using System;
using WeifenLuo.WinFormsUI.Docking;

namespace DockPanelSuiteTheme
{
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            Skin = new DockPanelSkin();
            Type defaultThemeType = typeof(ThemeBase).Assembly.GetType("WeifenLuo.WinFormsUI.Docking.DefaultTheme", true);
            DockPanelExtender defaults = ((ThemeBase)Activator.CreateInstance(defaultThemeType, true)).Extender;
            Extender.AutoHideStripFactory = defaults.AutoHideStripFactory;
            Extender.AutoHideWindowFactory = defaults.AutoHideWindowFactory;
            Extender.DockIndicatorFactory = defaults.DockIndicatorFactory;
            Extender.DockOutlineFactory = defaults.DockOutlineFactory;
            Extender.DockPaneCaptionFactory = defaults.DockPaneCaptionFactory;
            Extender.DockPaneFactory = defaults.DockPaneFactory;
            Extender.DockPaneSplitterControlFactory = defaults.DockPaneSplitterControlFactory;
            Extender.DockPaneStripFactory = defaults.DockPaneStripFactory;
            Extender.DockWindowFactory = defaults.DockWindowFactory;
            Extender.FloatWindowFactory = defaults.FloatWindowFactory;
            Extender.PaneIndicatorFactory = defaults.PaneIndicatorFactory;
            Extender.PanelIndicatorFactory = defaults.PanelIndicatorFactory;
            Extender.WindowSplitterControlFactory = defaults.WindowSplitterControlFactory;
        }
    }
}
