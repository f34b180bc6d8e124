/*
 * Creates TransformView controls through an injected factory delegate, throwing on a null factory
 * at construction and on a null configuration at each call.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	[IoC]
	internal class TransformViewBuilder
		: IProcessOperationViewBuilder
	{
		private readonly Func<ProcessOperationConfiguration, TransformView> m_Factory;

		public TransformViewBuilder(Func<ProcessOperationConfiguration, TransformView> factory)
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
