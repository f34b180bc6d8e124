/*
 * Creates IgnoreView controls through an injected factory delegate, rejecting a null factory at
 * construction and a null configuration on each call.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Ignore
{
	[IoC]
	internal class IgnoreViewBuilder
		: IProcessOperationViewBuilder
	{
		private readonly Func<ProcessOperationConfiguration, IgnoreView> m_Factory;

		public IgnoreViewBuilder(Func<ProcessOperationConfiguration, IgnoreView> factory)
		{
			if (factory == null)
			{
				throw new ArgumentNullException("factory");
			}

			m_Factory = factory;
		}

		public IProcessOperationContentControl Create(ProcessOperationConfiguration configuration)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}

			return m_Factory(configuration);
		}
	}
}
