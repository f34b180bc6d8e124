/*
 * Creates an IgnoreModel from a configuration, taking the direction from that configuration and
 * rejecting any requested type that is not IgnoreModel or derived from it.
 */
using System;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Ignore
{
	[IoC]
	internal class IgnoreModelBuilder
		: IProcessOperationModelBuilder
	{
		public T Create<T>(ProcessOperationConfiguration configuration)
			where T : ProcessOperationModel
		{
			if (!typeof(IgnoreModel).IsAssignableFrom(typeof(T)))
			{
				throw new NotSupportedException("T must be IgnoreModel");
			}

			return new IgnoreModel(configuration, configuration.Direction) as T;
		}
	}
}
