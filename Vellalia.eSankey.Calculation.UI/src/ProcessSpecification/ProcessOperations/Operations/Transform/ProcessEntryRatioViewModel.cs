/*
 * Wraps one Transform row for binding. It covers a ratio and an entry chosen through a selection
 * command, and validates both through a validator keyed by the "Ratio" and "EntryName" properties.
 * Invalid ratios are stored as null and invalid entry names as an empty string. Validity flips
 * raise ErrorsChanged under the property that changed. EntryName lives in this view model, derived
 * from the model's Entry whenever Entry changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;

using Prism.Commands;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	internal class ProcessEntryRatioViewModel : ViewModelBase, INotifyDataErrorInfo
	{
		private readonly IProcessOperationsViewService m_ProcessOperationsViewService;
		private readonly ProcessEntryRatioModel m_Model;
		private readonly ProcessEntryRatioViewModelValidator m_Validator;
		private string m_EntryName;

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		public ProcessEntryRatioViewModel(IProcessOperationsViewService processOperationsViewService, 
		                                  ProcessEntryRatioModel model)
		{
			m_ProcessOperationsViewService = processOperationsViewService;
			m_Model = model;

			SelectEntryCommand = new DelegateCommand<object>(SelectEntry);

			// Seeds the validator with the current ratio and entry name, using an empty name when
			// no entry is set.
			m_Validator = new ProcessEntryRatioViewModelValidator("Ratio", "EntryName", m_Model.Ratio, m_Model.Entry != null ? m_Model.Entry.Name : string.Empty);

			// Sets EntryName through its setter, so it is validated and the binding is told of the
			// initial name.
			UpdateEntryName();
		}

		public ICommand SelectEntryCommand { get; }

		public ProcessModel Process => m_Model.Process;

		internal IEntry Entry
		{
			get
			{
				return m_Model.Entry;
			}
			set
			{
				// Only a different entry reference updates the model and refreshes the displayed
				// name.
				if (m_Model.Entry != value)
				{
					m_Model.Entry = value;
					UpdateEntryName();
				}
			}
		}

		public string EntryName
		{
			get
			{
				return m_EntryName;
			}
			set
			{
				string newValue = value;
				// A name the validator rejects is shown as an empty string, and the error is
				// reported separately.
				if (!m_Validator.ValidateEntry(value, out var errorHasChanged))
				{
					newValue = string.Empty;
				}

				if (m_EntryName != newValue)
				{
					m_EntryName = newValue;
					RaisePropertyChanged();
				}

				if (errorHasChanged)
				{
					OnErrorsChanged();
				}
			}
		}

		public double? Ratio
		{
			get
			{
				return m_Model.Ratio;
			}
			set
			{
				double? newValue = value;
				// Same rule as EntryName: a rejected ratio is stored as null, so the model never
				// holds an invalid value.
				if (!m_Validator.ValidateRatio(value, out var errorHasChanged))
				{
					newValue = null;
				}

				if (m_Model.Ratio != newValue)
				{
					m_Model.Ratio = newValue;
					RaisePropertyChanged();
				}

				if (errorHasChanged)
				{
					OnErrorsChanged();
				}
			}
		}

		public bool HasErrors => m_Validator.HasErrors;

		public IEnumerable GetErrors(string propertyName)
		{
			switch (propertyName)
			{
				case "EntryName":
					return m_Validator.GetEntryError();

				case "Ratio":
					return m_Validator.GetRatioError();

				default:
					return null;
			}
		}

		private void UpdateEntryName()
		{
			EntryName = m_Model.Entry != null ? m_Model.Entry.Name : string.Empty;
		}

		private void SelectEntry(object obj)
		{
			IEntry newEntry;
			// If the user makes no choice, TrySelectEntry returns false and the current entry
			// stays.
			if (m_ProcessOperationsViewService.TrySelectEntry(m_Model.ModelId, out newEntry))
			{
				Entry = newEntry;
			}
		}

		/// <summary>
		/// CallerMemberName gives "EntryName" or "Ratio", the names GetErrors answers to.
		/// </summary>
		private void OnErrorsChanged([CallerMemberName] string propertyName = null)
		{
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
		}
	}
}
