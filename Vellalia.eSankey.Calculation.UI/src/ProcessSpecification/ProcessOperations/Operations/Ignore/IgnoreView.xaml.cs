/*
 * WPF control hosting the ignore operation editor. The configured constructor builds the view
 * model through the injected factory, binds it as DataContext and relays its ErrorsChanged events
 * with this control as sender. HasErrors, CanSaveChanges and SaveChanges all delegate to that view
 * model.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Ignore
{
	/// <summary>
	/// Interaction logic for IgnoreView.xaml
	/// </summary>
	internal partial class IgnoreView
		: UserControl, IProcessOperationContentControl
	{
		private readonly IgnoreViewModel m_ViewModel;

		public IgnoreView()
		{
			InitializeComponent();
		}
		public IgnoreView(
			ProcessOperationConfiguration configuration,
			Func<ProcessOperationConfiguration, IgnoreViewModel> viewModelFactory)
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
		/// Returns null for every property name, so the control reports no per-property errors;
		/// error state reaches callers only through HasErrors and ErrorsChanged.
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
