/*
 * Runs the advanced-calculation action in a hosted plug-in and answers its confirmation dialog by
 * clicking Yes, then checks that the setting is on. The setting lives in the shared
 * Settings.Default. The finally block switches it off again through IToggleAdvancedCalculation,
 * and the last assertion, made after the test thread has finished, confirms that.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using CalculationSettings = Vellalia.eSankey.Calculation.Properties.Settings;

namespace Vellalia.eSankey.Calculation.UI.Tests
{
    public class AdvancedCalculationTests
    {
        [Fact]
        public void AdvancedCalculation_IsSwitchedOnWhenTheUserConfirms()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    try
                    {
                        Assert.True(hosted.Run("vellalia.esankey.calculation.advancedCalculation").Succeeded);

                        Assert.True(CalculationSettings.Default.AdvancedCalculation);
                    }
                    finally
                    {
                        // Settings.Default is shared across tests, so it is reset even when an
                        // assertion fails.
                        hosted.Resolve<UI.Calculation.IToggleAdvancedCalculation>().Disable();
                    }
                }
            }, () =>
            {
                // Looks through every open form for a button reading Yes once the mnemonic
                // ampersand is removed. It returns false until such a button exists, so the timer
                // keeps asking.
                var yes = System.Windows.Forms.Application.OpenForms.Cast<Form>()
                    .SelectMany(f => f.Controls.OfType<Button>())
                    .FirstOrDefault(b => b.Text.Replace("&", string.Empty) == "Yes");
                yes?.PerformClick();
                return yes != null;
            });

            Assert.False(CalculationSettings.Default.AdvancedCalculation);
        }
    }
}
