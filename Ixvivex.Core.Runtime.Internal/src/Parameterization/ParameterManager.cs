/*
 * Turns parameter configurations into runtime parameters, keeping only each configuration's Id and
 * Value and preserving array order; Name, TypeId and Optional are not carried over.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.Internal.Parameterization
{
	[Component(typeof(IParameterManager),
		typeof(ParameterManager),
		"ixvivex.core.runtime.parameterManager",
		"ixvivex.core.runtime.internal")]
	internal sealed class ParameterManager : IParameterManager
	{
		public IParameter Convert(IParameterConfiguration configuration)
		{
			return new Parameter(configuration.Id, configuration.Value);
		}

		public IParameter[] Convert(IParameterConfiguration[] parameterConfigurations)
		{
			List<IParameter> parameters = new List<IParameter>(parameterConfigurations.Length);
			parameters.AddRange(parameterConfigurations.Select(p => Convert(p)));
			return parameters.ToArray();
		}
	}
}
