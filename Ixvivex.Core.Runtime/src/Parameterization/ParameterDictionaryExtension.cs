using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Runtime.Parameterization
{
    /// <summary>
    /// Extension helpers for reading typed values out of a dictionary of parameters keyed by
    /// parameter id.
    /// </summary>
    public static class ParameterDictionaryExtension
    {
        /// <summary>
        /// Try to get the value of a parameter.
        /// </summary>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dictionary">The parameter dictionary</param>
        /// <param name="parameterId">The parameter id</param>
        /// <param name="value">The parameter value</param>
        /// <returns>TRUE if the parameter is found and out value is set else FALSE</returns>
        public static bool TryGetValueForParameter<TValue>(this IDictionary<string, IParameter> dictionary, string parameterId, out TValue value)
        {
            // A null id is rejected here instead of being passed to the dictionary lookup.
            if (parameterId == null) throw new ArgumentNullException("parameterId");

            // A missing key gives false with a default value instead of an exception; a present
            // key defers the type check to the parameter's own TryGetValue.
            if (!dictionary.ContainsKey(parameterId))
            {
                value = default(TValue);
                return false;
            }

            return dictionary[parameterId].TryGetValue(out value);
        }

        /// <summary>
        /// Get the value of a parameter convenience method
        /// </summary>
        /// <typeparam name="TValue">parameter value</typeparam>
        /// <param name="dictionary">The parameter dictionary</param>
        /// <param name="parameterId">The parameter to get the value from</param>
        /// <returns>The parameter value</returns>
        public static TValue GetValueForParameter<TValue>(this IDictionary<string, IParameter> dictionary, string parameterId)
        {
            // Unlike TryGetValueForParameter, a missing key lets the indexer throw, and a failed
            // conversion is not reported, so the caller gets whatever TryGetValue left in value.
            if (parameterId == null) throw new ArgumentNullException("parameterId");

            TValue value;
            dictionary[parameterId].TryGetValue(out value);
            return value;
        }

        /// <summary>
        /// Get the value of a parameter convenience method or return default<typeparamref name="TValue"/> if key do not exists
        /// </summary>
        /// <typeparam name="TValue">parameter value</typeparam>
        /// <param name="dictionary">The parameter dictionary</param>
        /// <param name="parameterId">The parameter to get the value from</param>
        /// <returns>The parameter value</returns>
        public static TValue GetValueOrDefaultForParameter<TValue>(this IDictionary<string, IParameter> dictionary, string parameterId)
        {
            TValue value;
            // A missing key and a value that cannot be read as TValue both come back as
            // default(TValue), so the two cases cannot be told apart.
            if (!dictionary.TryGetValueForParameter(parameterId, out value))
            {
                return default(TValue);
            }
            return value;
        }

        /// <summary>
        /// True when the key is absent, when it maps to a null parameter, or when the parameter
        /// holds a null value.
        /// </summary>
        public static bool IsNull(this IDictionary<string, IParameter> dictionary, string parameterId)
        {
            IParameter value;
            return !dictionary.TryGetValue(parameterId, out value) ||
                value == null || value.Value == null;
        }

        public static void AddParameter(this IDictionary<string, IParameter> dictionary, string parameterId, object value)
        {
            // Add throws on a duplicate id, so each parameter can be added only once.
            dictionary.Add(parameterId, new Parameter(parameterId, value));
        }
    }
}
