using System;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime
{
	/// <summary>
	/// Defines the base class for parameter handling. Generic methods for getting single parameters as well as setting and getting the whole parameter collection are provided.
	/// </summary>
	public class ParameterArguments
	{
		protected ParameterArguments(IParameter[] parameters)
		{
			// The array is kept as given and is not copied. A null array makes every lookup throw.
			Parameters = parameters;
		}

		public IParameter[] Parameters { get; }

		/// <summary>
		/// Linear search that returns the first parameter whose Id is equal. When Ids repeat, later
		/// parameters are never found.
		/// </summary>
		public bool TryGetParameter(string id, out IParameter parameter)
		{
			foreach (IParameter param in Parameters)
			{
				if (param.Id == id)
				{
					parameter = param;
					return true;
				}
			}
			parameter = null;
			return false;
		}

		/// <summary>
		/// Returns false when the parameter is missing, when its value is not a T, or when its
		/// value equals default(T). For example, a stored 0 for an int returns false.
		/// </summary>
		public bool TryGetParameterValue<T>(string id, out T value)
		{
			if (TryGetParameter(id, out IParameter p))
			{
				if (p.Value is T v)
				{
					if (!Equals(v, default(T)))
					{
						value = v;
						return true;
					}
				}
			}
			value = default(T);
			return false;
		}

		public IParameter GetParameter(string id)
		{
			if (!TryGetParameter(id, out IParameter p))
			{
				// Unlike TryGetParameter, a missing id throws an exception instead of returning
				// false.
				throw new ArgumentException("Parameter with Id '" + id + "' is not defined.");
			}
			return p;
		}
	}
}
