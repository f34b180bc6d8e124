/*
 * A dictionary of parameters keyed by their Id, filled from a sequence or an argument list at
 * construction and extendable one parameter at a time or in batches.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Ixvivex.Core.Runtime.Parameterization {
	public class ParameterDictionary : Dictionary<string, IParameter> {
		public ParameterDictionary([NotNull] IEnumerable<IParameter> parameters) {
			if(parameters == null) {
				throw new ArgumentNullException("parameters");
			}

			foreach(var parameter in parameters) {
				// Dictionary.Add throws on a duplicate key, so two parameters that share an id
				// make construction fail.
				Add(parameter.Id, parameter);
			}
		}

		public ParameterDictionary(params IParameter[] parameters) : this((IEnumerable<IParameter>)parameters) {}

		public void Add(IParameter item) {
			if(item == null) {
				throw new ArgumentNullException("item");
			}
			Add(item.Id, item);
		}

		public void AddRange([NotNull] IEnumerable<IParameter> items) {
			if(items == null) {
				throw new ArgumentNullException("items");
			}

			foreach(var item in items) {
				// If a duplicate id makes Add throw partway through, the items before it stay in
				// the dictionary.
				Add(item.Id, item);
			}
		}
	}
}
