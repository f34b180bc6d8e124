/*
 * Tracks validation errors for a ratio property and an entry property, keyed by the property names
 * given to the constructor. ValidateRatio and ValidateEntry store or clear the error text and
 * report through errorHasChanged whether the valid/invalid state flipped, so callers can react
 * only to real changes. GetRatioError and GetEntryError return the stored message as a one-element
 * array, or null when there is none.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations.Transform
{
	public class ProcessEntryRatioViewModelValidator
	{
		private readonly string m_RatioPropertyName;
		private readonly string m_EntryPropertyName;
		private readonly Dictionary<string, string> m_Errors;

		public ProcessEntryRatioViewModelValidator(string ratioPropertyName, string entryPropertyName, double? initialRatio, string initialEntry)
		{
			m_RatioPropertyName = ratioPropertyName;
			m_EntryPropertyName = entryPropertyName;

			// Both keys start with no error before the initial values are validated. Equal
			// property names would make this initializer throw on the duplicate key.
			m_Errors = new Dictionary<string, string>
			{
				{ m_RatioPropertyName, null },
				{ m_EntryPropertyName, null },
			};

			Initialize(initialRatio, initialEntry);
		}

		private void Initialize(double? initialRatio, string initialEntry)
		{
			bool dummy;
			// Initial validation records any errors, but the change flags it reports are
			// discarded.
			ValidateRatio(initialRatio, out dummy);
			ValidateEntry(initialEntry, out dummy);
		}

		public bool ValidateRatio(double? ratio, out bool errorHasChanged)
		{
			// Null or negative ratios are invalid; zero is allowed, so 0.0 passes and -0.5 fails.
			var isValid = (ratio.HasValue && ratio.Value >= 0);
			var existingError = m_Errors[m_RatioPropertyName];
			var newError = (isValid
				? null
				: string.Format(Properties.Resources.RatioInvalidErrorFormat, System.Environment.NewLine));

			var existingHasNoError = string.IsNullOrWhiteSpace(existingError);
			// The stored text changes only when validity flips: a stored error plus another
			// invalid ratio keeps the old message and reports no change, while a valid ratio
			// clears it and reports a change.
			if (isValid != existingHasNoError)
			{
				m_Errors[m_RatioPropertyName] = newError;
				errorHasChanged = true;
				return isValid;
			}
			errorHasChanged = false;
			return isValid;
		}

		public bool ValidateEntry(string entry, out bool errorHasChanged)
		{
			// An entry that is null, empty or whitespace counts as not selected.
			var isValid = !string.IsNullOrWhiteSpace(entry);
			var existingError = m_Errors[m_EntryPropertyName];
			var newError = (isValid
				? null
				: Properties.Resources.NoEntrySelectedError);

			var existingHasNoError = string.IsNullOrWhiteSpace(existingError);
			if (isValid != existingHasNoError)
			{
				m_Errors[m_EntryPropertyName] = newError;
				errorHasChanged = true;
				return isValid;
			}
			errorHasChanged = false;
			return isValid;
		}

		public IEnumerable GetRatioError()
		{
			var error = m_Errors[m_RatioPropertyName];
			if (string.IsNullOrWhiteSpace(error))
			{
				return null;
			}
			return new[] { error };
		}

		public IEnumerable GetEntryError()
		{
			var error = m_Errors[m_EntryPropertyName];
			if (string.IsNullOrWhiteSpace(error))
			{
				return null;
			}
			return new[] { error };
		}

		public bool HasErrors
		{
			get { return m_Errors.Any(e => !string.IsNullOrWhiteSpace(e.Value)); }
		}
	}
}
