/*
 * Declares enums for wizard step direction, page layout, run result and close-permission policy.
 */
namespace Vellalia.Windows.Forms.Wizard
{
	public enum StepDirection
	{
		InitialStep,
		PreviousStep,
		NextStep,
		Jump
	}

	public enum PageLayout
	{
		InteriorPage,
		ExteriorPage,
		None
	}

	public enum WizardResult
	{
		Succeeded,
		Cancelled,
		Warning,
		Failed,
		Fatal
	}

	public enum AllowClose
	{
		Ask,
		AlwaysAllow
	}
}
