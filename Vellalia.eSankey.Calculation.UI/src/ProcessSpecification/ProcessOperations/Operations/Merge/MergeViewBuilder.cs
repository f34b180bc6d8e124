/*
 * Creates Merge views for a configuration through an injected factory. A null factory or a null
 * configuration is rejected up front.
 */
using System;

using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Merge
{
	[IoC]
	internal class MergeViewBuilder : IProcessOperationViewBuilder
	{
		private readonly Func<ProcessOperationConfiguration, MergeView> m_Factory;

		public MergeViewBuilder(Func<ProcessOperationConfiguration, MergeView> factory)
		{
			if (factory == null)
			{
				throw new ArgumentNullException(nameof(factory));
			}

			m_Factory = factory;
		}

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
