/*
 * Hosts the Merge editor and exposes its view model through the IProcessOperationContentControl
 * contract. It checks both arguments, builds the view model from the configuration and binds it as
 * DataContext. Save checks, saving and error state are delegated to that view model, and its
 * ErrorsChanged events are re-raised with the view as sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Merge
{
	internal partial class MergeView : UserControl, IProcessOperationContentControl
	{
		private readonly MergeViewModel m_ViewModel;

		public MergeView()
		{
			InitializeComponent();
		}

		public MergeView(ProcessOperationConfiguration configuration, Func<ProcessOperationConfiguration, MergeViewModel> viewModelFactory) : this()
		{
			if (configuration == null)
			{
				throw new ArgumentNullException(nameof(configuration));
			}
			if (viewModelFactory == null)
			{
				throw new ArgumentNullException(nameof(viewModelFactory));
			}

			// The same view model instance is both the binding source and the target of the
			// delegated calls.
			MergeViewModel viewModel = viewModelFactory(configuration);
			DataContext = viewModel;
			m_ViewModel = viewModel;

			// Re-raises each view-model error change so hosts listening on the view are told about
			// it.
			viewModel.ErrorsChanged += (sender, args) => OnErrorsChanged(args);
		}

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		public bool HasErrors => m_ViewModel.HasErrors;

		[SuppressMessage("ReSharper", "RedundantOverriddenMember")]
		public bool CanSaveChanges()
		{
			return m_ViewModel.CanSave();
		}

		[SuppressMessage("ReSharper", "RedundantOverriddenMember")]
		public void SaveChanges()
		{
			m_ViewModel.Save();
		}

		/// <summary>
		/// Per-property errors are not exposed at this level; hosts read HasErrors and listen to
		/// ErrorsChanged instead.
		/// </summary>
		public IEnumerable GetErrors(string propertyName)
		{
			return null;
		}

		private void OnErrorsChanged(DataErrorsChangedEventArgs args)
		{
			ErrorsChanged?.Invoke(this, args);
		}
	}
}
