/*
 * Edits a Split operation as a list of per-process ratio rows. The constructor fetches the
 * SplitModel from the view service and wraps each of its ratio models in a ProcessRatioViewModel.
 * It then keeps HasErrors equal to whether any row has an error. CanSave and Save turn the rows
 * into a SplitConfiguration of process id and ratio pairs and hand it to the service.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;
using Vellalia.eSankey.Calculation.UI.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Split
{
	internal class SplitViewModel : ProcessOperationViewModel
	{
		private readonly SplitModel m_Model;

		public ObservableCollection<ProcessRatioViewModel> RatioViewModels { get; }
			= new ObservableCollection<ProcessRatioViewModel>();

		public SplitViewModel(ProcessOperationConfiguration configuration, IProcessOperationsViewService processOperationsViewService)
			: base(processOperationsViewService)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException(nameof(configuration));
			}

			// Any property change on this view model recomputes the error flag.
			PropertyChanged += (sender, args) => UpdateErrors();

			m_Model = ProcessOperationsViewService.GetControlModel<SplitModel>(Operation.Id, configuration);

			// Rows follow the model's ratio order. Each row's error changes feed back into the
			// combined flag.
			foreach (ProcessRatioModel entryRatioModel in m_Model.RatioModels)
			{
				ProcessRatioViewModel vm = new ProcessRatioViewModel(entryRatioModel);

				RatioViewModels.Add(vm);
				vm.ErrorsChanged += ItemOnErrorsChanged;
			}

			// Row validators already ran in their constructors, so the flag is computed once here
			// to show errors present at load.
			UpdateErrors();
		}

		public string ConnectedProcessLabel
		{
			get
			{
				switch (m_Model.Direction)
				{
					case SpecificationDirection.ToOutput:
						return Resources.ConnectedProcessHeaderSpecificationDirectionToOutput;

					case SpecificationDirection.ToInput:
						return Resources.ConnectedProcessHeaderSpecificationDirectionToInput;

					// Shown only if the direction is neither ToOutput nor ToInput.
					default:
						return "Invalid Split model, unknown direction.";
				}
			}
		}

		public string RatioLabel => Resources.ProcessOperationRatioLabel;

		/// <summary>
		/// Fails fast at the first null ratio. For example, with ratios 0.3, null and 0.7 the check
		/// stops at the second row, and the service is never asked.
		/// </summary>
		public override bool CanSave()
		{
			SplitConfiguration configuration = new SplitConfiguration(m_Model.ModelId, m_Model.ProcessId, m_Model.Direction);
			foreach (ProcessRatioViewModel ratioViewModel in this.RatioViewModels)
			{
				// A row's ratio is null whenever the row failed validation; nothing can be saved then.
				if (!ratioViewModel.Ratio.HasValue)
				{
					return false;
				}
				configuration.Add(ratioViewModel.Process.Id, ratioViewModel.Ratio.Value);
			}

			return ProcessOperationsViewService.CanSave(configuration, m_Model);
		}

		/// <summary>
		/// Expects CanSave to have passed; a row with a null ratio would make Ratio.Value throw
		/// InvalidOperationException.
		/// </summary>
		public override void Save()
		{
			SplitConfiguration configuration = new SplitConfiguration(m_Model.ModelId, m_Model.ProcessId, m_Model.Direction);
			foreach (ProcessRatioViewModel ratioViewModel in this.RatioViewModels)
			{
				configuration.Add(ratioViewModel.Process.Id, ratioViewModel.Ratio.Value);
			}
			ProcessOperationsViewService.Save(configuration, m_Model);
		}

		private void UpdateErrors()
		{
			HasErrors = RatioViewModels.Any(v => v.HasErrors);
		}

		private void ItemOnErrorsChanged(object sender, DataErrorsChangedEventArgs dataErrorsChangedEventArgs)
		{
			UpdateErrors();
		}
	}
}
