/*
 * Tracks whether a ratio is valid, under one property name. A ratio is valid when it has a value
 * that is zero or more. The dictionary holds the current error text, where null means valid.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Vellalia.eSankey.Calculation.UI.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Split
{
	public class ProcessRatioViewModelValidator
	{
		private readonly string m_RatioPropertyName;
		private readonly Dictionary<string, string> m_Errors;

		public ProcessRatioViewModelValidator(string ratioPropertyName, double? initialRatio)
		{
			m_RatioPropertyName = ratioPropertyName;

			// The entry is pre-created so later lookups by the property name never miss.
			m_Errors = new Dictionary<string, string>
			           {
				           {
					           m_RatioPropertyName, null
				           }
			           };

			Initialize(initialRatio);
		}

		private void Initialize(double? initialRatio)
		{
			// Runs at construction so an invalid initial ratio is recorded as an error right away.
			ValidateRatio(initialRatio, out _);
		}

		public bool ValidateRatio(double? ratio, out bool errorHasChanged)
		{
			bool isValid = ratio.HasValue && ratio.Value >= 0d;
			string ratioError = m_Errors[m_RatioPropertyName];
			// The resource format receives a line break as its argument, so the error text can
			// span lines.
			string newRatioError = isValid ? null : string.Format(Resources.RatioInvalidErrorFormat, System.Environment.NewLine);
			// Compares validity before and after. errorHasChanged is true only when validity
			// flips, e.g. null to 0.5 clears the error, while 0.5 to 2.0 changes nothing.
			bool currentIsValid = string.IsNullOrWhiteSpace(ratioError);
			if (isValid != currentIsValid)
			{
				m_Errors[m_RatioPropertyName] = newRatioError;
				errorHasChanged = true;
				return isValid;
			}

			errorHasChanged = false;
			return isValid;
		}

		/// <summary>
		/// Returns the error as a one-element array, or null when there is none.
		/// </summary>
		public IEnumerable GetRatioError()
		{
			string entryNameError = m_Errors[m_RatioPropertyName];

			if (string.IsNullOrWhiteSpace(entryNameError))
			{
				return null;
			}

			return new[] {entryNameError};
		}

		public bool HasErrors => m_Errors.Any(e => !string.IsNullOrWhiteSpace(e.Value));
	}
}
