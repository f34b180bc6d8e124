/*
 * Wraps one process-ratio row of a Split editor for binding. Ratio values go through a validator
 * before they reach the model, and the validator's error state is reported through
 * INotifyDataErrorInfo.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;

using Prism.Commands;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Split
{
	internal class ProcessRatioViewModel : ViewModelBase, INotifyDataErrorInfo
	{
		private readonly ProcessRatioModel m_Model;
		private readonly ProcessRatioViewModelValidator m_Validator;

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		public ProcessRatioViewModel(ProcessRatioModel model)
		{
			m_Model = model;

			// The validator is seeded with the model's current ratio, so a row that starts with no
			// ratio or a negative one already has an error.
			m_Validator = new ProcessRatioViewModelValidator("Ratio", m_Model.Ratio);
		}

		public ProcessModel Process => m_Model.Process;

		public double? Ratio
		{
			get
			{
				return m_Model.Ratio;
			}
			set
			{
				double? newValue = value;
				// An invalid value is stored as null. For example, entering -2 stores null and
				// raises ErrorsChanged. Entering -3 afterwards keeps null, and neither event fires
				// because nothing changed.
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


		/// <summary>
		/// Only "Ratio" carries errors; any other name yields null.
		/// </summary>
		public IEnumerable GetErrors(string propertyName)
		{
			switch (propertyName)
			{
				case "Ratio":
					return m_Validator.GetRatioError();

				default:
					return null;
			}
		}

		/// <summary>
		/// Called from the Ratio setter, CallerMemberName makes the event name "Ratio", which
		/// matches what GetErrors answers to.
		/// </summary>
		private void OnErrorsChanged([CallerMemberName] string propertyName = null)
		{
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
		}
	}
}
