/*
 * A named value whose id is fixed at construction and whose value can be replaced, with accessors
 * that read that value as a string, a bool or a requested type. The typed reads build on each
 * other: GetValue calls the generic TryGetValue, AsBool calls AsNonEmptyString, and the bool
 * TryGetValue overload falls back to parsing a string value. The static TryFindValueForParameter
 * helpers pick the first parameter in a sequence whose id matches and delegate to its TryGetValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ixvivex.Core.Runtime.Resources;
using JetBrains.Annotations;

namespace Ixvivex.Core.Runtime.Parameterization {

	[PublicAPI]
	public sealed class Parameter : IMutableParameter {
		[NotNull]
		private readonly string m_Id;
		[CanBeNull]
		private object m_Value;

		public Parameter([NotNull, Localizable(false)] string id, [CanBeNull]object value) {
			// Null and empty ids are both rejected, so Id and ToString never return an empty id.
			if(string.IsNullOrEmpty(id)) {
				throw new ArgumentException("Id cannot be null or empty.");
			}

			m_Id = id;
			m_Value = value;
		}

		#region IParameterValue Members

		/// <summary>
		/// <see cref="IParameter.Id"/>
		/// </summary>
		public string Id { get { return m_Id; } }

		/// <summary>
		/// <see cref="IParameter.Value"/>
		/// </summary>
		public object Value { 
			get { return m_Value; }
			set { m_Value = value; }
		}

		/// <summary>
		/// <see cref="IParameter.AsString"/>
		/// </summary>
		public string AsString {
			get { return Value != null ? Value.ToString() : null; }
		}

		/// <summary>
		/// <see cref="IParameter.AsNonEmptyString"/>
		/// </summary>
		public string AsNonEmptyString() {
			var value = Value != null ? Value.ToString() : null;
			// A null value is passed through and returned as null; only a value whose ToString
			// gives an empty string is rejected.
			if(string.Empty == value) {
				throw new PlatformConfigurationException(Messages.AsNonEmptyStringEmpty);
			}
			return value;
		}

		/// <summary>
		/// <see cref="IParameter.AsBool"/>
		/// </summary>
		public bool AsBool() {
			bool value;
			// An empty string value is rejected inside AsNonEmptyString with its own message,
			// while a null value reaches TryParse, fails and gives AsBoolNotValid.
			if(!bool.TryParse(AsNonEmptyString(), out value)) {
				throw new PlatformConfigurationException(Messages.AsBoolNotValid);
			}
			return value;
		}

		/// <summary>
		/// <see cref="IParameter.TryGetValue"/>
		/// </summary>
		public bool TryGetValue<TValue>(out TValue value) {
			// The is test fails on null, so a null value returns false even when TValue is a
			// reference or nullable type.
			if(!(Value is TValue)) {
				value = default(TValue);
				return false;
			}

			value = (TValue) Value;
			return true;
		}

		/// <summary>
		/// <see cref="IParameter.TryGetValue"/>
		/// </summary>
		public bool TryGetValue(out bool value) {
			if(TryGetValue<bool>(out value)) {
				return true;
			}

			// Example: a stored string "True" yields true, while a stored int 1 is neither a bool
			// nor a string and yields false.
			var valueAsString = Value as string;
			return (!string.IsNullOrEmpty(valueAsString) && bool.TryParse(valueAsString, out value));
		}

		/// <summary>
		/// <see cref="IParameter.GetValue{TValue}"/>
		/// </summary>
		public TValue GetValue<TValue>() {
			TValue value;
			if(!TryGetValue(out value)) {
				throw new ArgumentException(string.Format("Parameter {0} is not of type {1}.s", Id, typeof(TValue)));
			}
			return value;
		}
		#endregion

		public override string ToString() {
			return m_Id;
		}

		public static bool TryFindValueForParameter<TValue>([CanBeNull] IEnumerable<IParameter> parameters, [NotNull, Localizable(false)] string id, out TValue value) {
			if(parameters == null) {
				value = default(TValue);
				return false;
			}

			// Ids are compared by ordinal string equality, and only the first match is used even
			// if later entries share the id.
			var firstOrDefault = parameters.FirstOrDefault(p => p.Id == id);
			if(firstOrDefault == null) {
				value = default(TValue);
				return false;
			}

			return firstOrDefault.TryGetValue(out value);
		}

		/// <summary>
		/// When the out argument is a bool, C# picks this non-generic overload over the generic
		/// one.
		/// </summary>
		public static bool TryFindValueForParameter([CanBeNull] IEnumerable<IParameter> parameters, string id, out bool value) {
			if(parameters == null) {
				value = false;
				return false;
			}

			var firstOrDefault = parameters.FirstOrDefault(p => p.Id == id);
			if(firstOrDefault == null) {
				value = false;
				return false;
			}

			return firstOrDefault.TryGetValue(out value);
		}
	}
}
