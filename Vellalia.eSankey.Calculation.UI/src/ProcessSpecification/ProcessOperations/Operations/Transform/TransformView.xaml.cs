/*
 * WPF control hosting the transform operation editor. The configured constructor creates the view
 * model through the injected factory, sets it as DataContext and forwards its ErrorsChanged events
 * with this control as sender. HasErrors, CanSaveChanges and SaveChanges pass straight through to
 * that view model.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	/// <summary>
	///     Interaction logic for TransformView.xaml
	/// </summary>
	internal partial class TransformView
		: UserControl, IProcessOperationContentControl
	{
		private readonly TransformViewModel m_ViewModel;

		public TransformView()
		{
			InitializeComponent();
		}
		public TransformView(
			ProcessOperationConfiguration configuration,
			Func<ProcessOperationConfiguration, TransformViewModel> viewModelFactory)
			: this()
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}

			if (viewModelFactory == null)
			{
				throw new ArgumentNullException("viewModelFactory");
			}

			var viewModel = viewModelFactory(configuration);
			DataContext = viewModel;
			m_ViewModel = viewModel;
			viewModel.ErrorsChanged += (sender, args) => OnErrorsChanged(args);
		}
		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		public bool HasErrors
		{
			get { return m_ViewModel.HasErrors; }
		}

		public bool CanSaveChanges()
		{
			return m_ViewModel.CanSave();
		}

		public void SaveChanges()
		{
			m_ViewModel.Save();
		}

		/// <summary>
		/// Returns null for any property name; errors surface only through HasErrors and the
		/// forwarded ErrorsChanged event.
		/// </summary>
		public IEnumerable GetErrors(string propertyName)
		{
			return null;
		}

		private void OnErrorsChanged(DataErrorsChangedEventArgs args)
		{
			if (ErrorsChanged != null)
			{
				ErrorsChanged(this, args);
			}
		}
	}
}
