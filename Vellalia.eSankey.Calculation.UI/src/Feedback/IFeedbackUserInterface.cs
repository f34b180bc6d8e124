/*
 * Shows feedback options, and rating prompts with or without automation options.
 */
namespace Vellalia.eSankey.Calculation.UI.Feedback
{
  public interface IFeedbackUserInterface
  {
    void ShowOptions();
    bool ShowRateFeatureWithAutomationOptions();
    bool ShowRateFeatureWithoutAutomationOptions();
  }
}
