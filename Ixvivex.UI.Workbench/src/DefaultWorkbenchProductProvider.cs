/*
 * A product provider that passes a fixed launchable id to its base and turns on
 * OverrideShowSplashScreen. It also supplies a splash screen configuration, creating a default one
 * lazily.
 */
namespace Ixvivex.UI.Workbench {
  using Ixvivex.Core.Runtime;
  using Ixvivex.UI.SplashScreen;

  public class DefaultWorkbenchProductProvider : ProductProvider, ISplashScreenConfigurationProvider {
    ISplashScreenConfiguration m_SplashScreenConfiguration;

    public DefaultWorkbenchProductProvider() : base("ixvivex.ui.workbench.applicationLaunchable") {
      OverrideShowSplashScreen = true;
    }
    
    public ISplashScreenConfiguration SplashScreenConfiguration {
      get {
        // A default is created on the first read. Setting the property to null makes the next read
        // create a fresh default.
        if (m_SplashScreenConfiguration == null) {
          m_SplashScreenConfiguration = new SplashScreenConfiguration();
        }
        return m_SplashScreenConfiguration;
      }
      set {
        m_SplashScreenConfiguration = value;
      }
    }
  }
}
