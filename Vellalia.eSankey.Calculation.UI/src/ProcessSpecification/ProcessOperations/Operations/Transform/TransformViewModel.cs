/*
 * View model for the transform operation editor. The constructor loads the TransformModel from the
 * view service and wraps each of its ratio models in a ProcessEntryRatioViewModel row. HasErrors
 * is recomputed from those rows whenever a row raises ErrorsChanged or this view model raises
 * PropertyChanged. CanSave and Save both turn the rows into a TransformConfiguration holding
 * process id, entry id and ratio per row, and hand it with the model to the view service.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform;
using Vellalia.eSankey.Calculation.UI.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	internal class TransformViewModel : ProcessOperationViewModel
	{
		private readonly TransformModel m_Model;
		public ObservableCollection<ProcessEntryRatioViewModel> RatioViewModels { get; } = new ObservableCollection<ProcessEntryRatioViewModel>();

		public TransformViewModel(
			ProcessOperationConfiguration configuration,
			IProcessOperationsViewService processOperationsViewService
			)
			: base(processOperationsViewService)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}
			// Subscribed before any rows exist; the UpdateErrors call at the end of the
			// constructor sets the initial state once all rows are added.
			PropertyChanged += (sender, args) => UpdateErrors();

			m_Model = ProcessOperationsViewService
				.GetControlModel<TransformModel>(
					Operation.Id,
					configuration);

			foreach (var ratioModel in m_Model.RatioModels)
			{
				var ratioViewModel = new ProcessEntryRatioViewModel(
					ProcessOperationsViewService,
					ratioModel);
				RatioViewModels.Add(ratioViewModel);

				// Any row's error change makes HasErrors for the whole editor get recomputed.
				ratioViewModel.ErrorsChanged += ItemOnErrorsChanged;
			}

			UpdateErrors();
		}

		public string ConnectedProcessLabel
		{
			get
			{
				switch (m_Model.Direction)
				{
					case DomainModel.ProcessOperations.SpecificationDirection.OutputToInput:
						return Resources.ConnectedProcessHeaderSpecificationDirectionToInput;
					case DomainModel.ProcessOperations.SpecificationDirection.InputToOutput:
						return Resources.ConnectedProcessHeaderSpecificationDirectionToOutput;
				}
				// Reached only when Direction is neither of the two handled values; the same
				// applies to EntryLabel.
				return "Invalid Transform Model, unknown direction.";
			}
		}

		public string EntryLabel
		{
			get
			{
				switch (m_Model.Direction)
				{
					case DomainModel.ProcessOperations.SpecificationDirection.OutputToInput:
						return Resources.ProcessOperationTargetEntryHeaderTextToInput;
					case DomainModel.ProcessOperations.SpecificationDirection.InputToOutput:
						return Resources.ProcessOperationTargetEntryHeaderTextToOutput;
				}
				return "Invalid Transform Model, unknown direction.";
			}
		}

		public string RatioLabel
		{
			get { return Resources.ProcessOperationRatioLabel; }
		}

		public override bool CanSave()
		{
			var configuration = new TransformConfiguration(
				m_Model.ModelId,
				m_Model.ProcessId,
				m_Model.Direction);

			foreach (var ratioViewModel in RatioViewModels)
			{
				// Any row missing an entry or a ratio blocks saving at once, without consulting
				// the view service.
				if (ratioViewModel.Entry == null || !ratioViewModel.Ratio.HasValue)
				{
					return false;
				}
				configuration.Add(
					ratioViewModel.Process.Id,
					ratioViewModel.Entry.Id,
					ratioViewModel.Ratio.Value);
			}
			return ProcessOperationsViewService.CanSave(
				configuration,
				m_Model);
		}

		public override void Save()
		{
			var configuration = new TransformConfiguration(
				m_Model.ModelId,
				m_Model.ProcessId,
				m_Model.Direction);

			// Rows are not checked here: Save relies on every row having an entry and a ratio, as
			// CanSave verifies; a null Entry or an empty Ratio throws.
			foreach (var ratioViewModel in RatioViewModels)
			{
				configuration.Add(
					ratioViewModel.Process.Id,
					ratioViewModel.Entry.Id,
					ratioViewModel.Ratio.Value);
			}
			ProcessOperationsViewService.Save(
				configuration,
				m_Model);
		}

		private void UpdateErrors()
		{
			// True when at least one row has errors; with no rows it is false.
			HasErrors = RatioViewModels.Any(v => v.HasErrors);
		}

		private void ItemOnErrorsChanged(object sender, DataErrorsChangedEventArgs dataErrorsChangedEventArgs)
		{
			UpdateErrors();
		}
	}
}
