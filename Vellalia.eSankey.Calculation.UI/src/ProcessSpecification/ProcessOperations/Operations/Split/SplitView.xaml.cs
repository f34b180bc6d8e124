/*
 * Hosts the Split editor and creates it through a builder. The view checks both arguments, builds
 * a SplitViewModel from the configuration and binds it as DataContext. Save checks, saving and the
 * error flag go to that view model, and its ErrorsChanged events are forwarded with the view as
 * sender. SplitViewBuilder wraps an injected factory, so the host can create a Split view from a
 * configuration without knowing its dependencies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Split
{
	internal partial class SplitView : UserControl, IProcessOperationContentControl
	{
		private readonly SplitViewModel m_ViewModel;

		public SplitView()
		{
			InitializeComponent();
		}

		public SplitView(ProcessOperationConfiguration configuration, Func<ProcessOperationConfiguration, SplitViewModel> viewModelFactory)
			: this()
		{
			if (configuration == null)
			{
				throw new ArgumentNullException(nameof(configuration));
			}
			if (viewModelFactory == null)
			{
				throw new ArgumentNullException(nameof(viewModelFactory));
			}

			var viewModel = viewModelFactory(configuration);
			DataContext = viewModel;
			m_ViewModel = viewModel;

			// Forwards view-model error changes so listeners on the view hear them.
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
		/// No per-property errors are exposed here; hosts rely on HasErrors and ErrorsChanged.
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

	[IoC]
	internal class SplitViewBuilder : IProcessOperationViewBuilder
	{
		private readonly Func<ProcessOperationConfiguration, SplitView> m_Factory;

		public SplitViewBuilder(Func<ProcessOperationConfiguration, SplitView> factory)
		{
			if (factory == null)
			{
				throw new ArgumentNullException(nameof(factory));
			}

			m_Factory = factory;
		}

		/// <summary>
		/// Each call produces a new view from the factory for the given configuration.
		/// </summary>
		public IProcessOperationContentControl Create(ProcessOperationConfiguration configuration)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException(nameof(configuration));
			}

			return m_Factory(configuration);
		}
	}
}
