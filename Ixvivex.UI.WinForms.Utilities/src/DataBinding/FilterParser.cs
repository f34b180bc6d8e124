/*
 * Turns filter text such as Name='x' AND State='Open' into FilterParseResult records. Each record
 * holds a property name, an operator, the value text and the AND/OR written after that condition.
 * The input is split at parentheses, and both the parts and the regex matches inside each part are
 * walked from last to first, so results come out in reverse textual order. Numeric values get
 * their separators rewritten for the culture, and TryParse returns false only when no condition
 * matched at all.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.WinForms.Utilities.DataBinding
{
    internal static class FilterParser
	{
        /// <summary>
        /// The property is a run of word characters. The operator is any run of &lt;, !, = and &gt;
        /// plus spaces, trimmed later. The quoted value allows word characters, '.', ':', '/',
        /// spaces and '*', and an optional AND/OR may follow the quote. Capacity &gt;= '3' AND
        /// yields Capacity, &gt;=, 3 and AND.
        /// </summary>
        private const string RegexPattern = @"(?i)(?<property>\w+)(?<operator>[<!=>\s]+)(?:')(?<value>[\w.:/\s*]+)(?:'\s*)(?<catenation>AND|OR)?";

        private const string PropertyGroup = "property";
        private const string OperatorGroup = "operator";
        private const string ValueGroup = "value";
        private const string CatenationGroup = "catenation";

		private static void ValidateNumberDecimalSeparator(FilterParseResult parseResult, CultureInfo info)
		{
			var requiredDecimalSeparator = info.NumberFormat.NumberDecimalSeparator;
			// With a culture whose separator is ',', value 3.5 skips the first branch and becomes
			// 3,5 in the second.
			if (parseResult.Value.Contains(",") && requiredDecimalSeparator != ",")
			{
				parseResult.Value = parseResult.Value.Replace(",", requiredDecimalSeparator);
			}

			if (parseResult.Value.Contains(".") && requiredDecimalSeparator != ".")
			{
				parseResult.Value = parseResult.Value.Replace(".", requiredDecimalSeparator);
			}
		}

		public static bool TryParse(CultureInfo cultureInfo, string input, out IList<FilterParseResult> results)
		{
			var multipleFilters = input.Split(new[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);

			results = new List<FilterParseResult>();

			for (int groupFilterIndex = multipleFilters.Length - 1; groupFilterIndex >= 0; groupFilterIndex -= 1)
			{
				var groupFilters = multipleFilters[groupFilterIndex];

				var matches = Regex.Matches(groupFilters, RegexPattern, RegexOptions.Singleline);

				if (matches.Count >= 1)
				{
					for (int filterIndex = matches.Count - 1; filterIndex >= 0; filterIndex -= 1)
					{
						var parseResult = new FilterParseResult()
											  {
												  Property = matches[filterIndex].Groups[PropertyGroup].Value.Trim(),
												  Operator = ResolveOperator(matches[filterIndex].Groups[OperatorGroup].Value.Trim()),
												  Value = matches[filterIndex].Groups[ValueGroup].Value.Trim()
											  };
						if (Utils.IsNumeric(parseResult.Value))
						{
							ValidateNumberDecimalSeparator(parseResult, cultureInfo);
						}
						var catenation = matches[filterIndex].Groups[CatenationGroup].Value.Trim();
						// For (A='1') OR B='2' the parts are A='1' and " OR B='2'". B, in the last
						// part, finds no later part and gets no catenation. A, the last match of
						// part 0, borrows OR from the start of the next part.
						if (catenation.Length == 0 && filterIndex == matches.Count - 1)
						{
							catenation = LeadingCatenation(multipleFilters, groupFilterIndex);
						}
						parseResult.Catenation = ResolveCatenation(catenation);

						results.Add(parseResult);
					}
				}
			}

			if (results.Count >= 1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Skips blank parts and inspects only the first non-blank part after index; it returns
		/// empty when that part does not begin with AND or OR.
		/// </summary>
		private static string LeadingCatenation(string[] groups, int index)
		{
			for (int i = index + 1; i < groups.Length; i++)
			{
				if (string.IsNullOrWhiteSpace(groups[i]))
				{
					continue;
				}
				var match = Regex.Match(groups[i], @"^\s*(?<catenation>AND|OR)\b", RegexOptions.IgnoreCase);
				return match.Groups[CatenationGroup].Value;
			}

			return string.Empty;
		}

		/// <summary>
		/// Any other text, such as == or =&lt;, yields null.
		/// </summary>
		private static Operator? ResolveOperator(string s)
		{
			switch (s)
			{
				case "=":
					return Operator.Equal;
				case "!=":
					return Operator.Unequal;
				case "<":
					return Operator.Smaller;
				case "<=":
					return Operator.SmallerOrEqual;
				case ">":
					return Operator.Greater;
				case ">=":
					return Operator.GreaterOrEqual;
			}

			return null;
		}

		/// <summary>
		/// Empty text yields null, so that condition carries no AND or OR of its own.
		/// </summary>
		private static Catenation? ResolveCatenation(string s)
		{
			switch (s.ToUpper())
			{
				case "AND":
					return Catenation.And;
				case "OR":
					return Catenation.Or;
			}

			return null;
		}
	}

	/// <summary>
	/// Value has a setter so ValidateNumberDecimalSeparator can rewrite it after parsing.
	/// </summary>
	public class FilterParseResult
	{
		public string Property { get; set; }

		public Operator? Operator { get; set; }

		public string Value { get; set; }

		public Catenation? Catenation { get; set; }
	}
}
