/*
 * When the application initializes, copies user settings from a previous version once, then sets
 * SettingsUpgraded and saves, so later starts skip the step.
 */
namespace Vellalia.Feedback.Telemetry.Advanced
{
    using Core;
    using Core.Application;
    using Core.Application.Handlers;
    using Properties;

    /// <summary>
    /// Upgrades the user settings on Application_Startup.
    /// </summary>
    [IoC]
    public class UpgradeSettingsOnApplicationInitialized : ApplicationEventConsumer<ApplicationInitialized>
    {
        protected override void Handle(ApplicationInitialized initialized)
        {
            if (!Settings.Default.SettingsUpgraded)
            {
                // Upgrade runs before the flag is set, because copying the previous values could
                // otherwise overwrite it.
                Settings.Default.Upgrade();
                Settings.Default.SettingsUpgraded = true;
                Settings.Default.Save();
            }
        }
    }
}
