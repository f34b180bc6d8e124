/*
 * Stores the advanced-calculation user setting: GetUserConfirmation asks a yes/no question and
 * saves the answer, while Disable saves false directly. Both persist the change at once by calling
 * Save on the default settings.
 */
using Vellalia.Core;
using Vellalia.Core.Application.Handlers;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using CalculationProperties = Vellalia.eSankey.Calculation.Properties;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
	[IoC]
	public class ToggleAdvancedCalculation : IToggleAdvancedCalculation
	{
		private readonly IDialogService m_DialogService;

		public ToggleAdvancedCalculation(IDialogService dialogService)
		{
			m_DialogService = dialogService;
		}

		public void GetUserConfirmation()
		{
			// A false answer, which DialogService returns both for No and before it is enabled, is
			// saved too, so the setting is overwritten whichever way the user answers.
			bool advancedCalculationEnabled = m_DialogService.AskYesNo(CalculationProperties.Resources.ToggleAdvancedCalculationText,
				CalculationProperties.Resources.ToggleAdvancedCalculationCaption);

			CalculationProperties.Settings.Default.AdvancedCalculation = advancedCalculationEnabled;
			CalculationProperties.Settings.Default.Save();
		}

		public void Disable()
		{
			CalculationProperties.Settings.Default.AdvancedCalculation = false;
			CalculationProperties.Settings.Default.Save();
		}
	}
}
