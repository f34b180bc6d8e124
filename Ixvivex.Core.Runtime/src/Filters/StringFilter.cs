using System;

namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>Base class for <see cref="String"/> filters.</summary>
	[Serializable]
	public abstract class StringFilter : Xml.Serialization.XmlSerializable, IFilter<string> 
    {
        /// <summary>Initializes a new instance of the <see cref="StringFilter"/> class.</summary> 
        protected StringFilter()
		{
		}

		/// <summary>Initializes a new instance of the <see cref="StringFilter"/> class.</summary>
		/// <param name="pattern">The pattern to use.</param> 
		protected StringFilter(string pattern) 
			: this(pattern, FilterMode.Wildcard)
		{
		}

        /// <summary>Initializes a new instance of the <see cref="StringFilter"/> class.</summary>
        /// <param name="pattern">The pattern to use.</param>
        /// <param name="mode">The filter mode to use.</param> 
        protected StringFilter(string pattern, FilterMode mode) 
			: this(pattern, mode, FilterComparison.CaseSensitive)
		{
		}

		/// <summary>Initializes a new instance of the <see cref="StringFilter"/> class.</summary>
		/// <param name="pattern">The pattern to use.</param>
		/// <param name="comparison">The comparison mode to use.</param> 
		protected StringFilter(string pattern, FilterComparison comparison) 
			: this(pattern, FilterMode.Wildcard, comparison)
		{
		}

        /// <summary>Initializes a new instance of the <see cref="StringFilter"/> class.</summary> 
        /// <param name="pattern">The pattern to use.</param>
        /// <param name="mode">The filter mode to use.</param>
        /// <param name="comparison">The comparison mode to use.</param> 
        protected StringFilter(string pattern, FilterMode mode, FilterComparison comparison)
		{
			// Null and empty patterns are rejected here, but XML reading sets Pattern without this
			// check.
			if (string.IsNullOrEmpty(pattern))
			{
				throw new StringArgumentException("pattern");
			}

			// The properties have private setters, so after construction they change only through
			// XML reading.
			Pattern = pattern;
			Mode = mode;
			Comparison = comparison;
        }

        /// <summary>The pattern to match the comparison with.</summary>
        public string Pattern { get; private set; }

        /// <summary>The filter mode to use.</summary>
        public FilterMode Mode { get; private set; }

        /// <summary>The comparison mode to use.</summary>
        public FilterComparison Comparison { get; private set; }

        /// <summary>Determines whether the filter works with the given type.</summary>
        /// <param name="type">The type to check.</param>
        /// <returns>True if the filter works with the given type, False otherwise.</returns>
        public virtual bool CanFilter(Type type)
		{
			return typeof(string).IsAssignableFrom(type);
        }

        /// <summary>Determines whether the filter meets certain criteria.</summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>True if the filter meets the criteria, False otherwise.</returns>
        public virtual bool MeetsCriteria(string obj)
		{
			// An enum value outside the three known modes throws rather than falling back to one
			// of them.
			switch (Mode)
			{
				case FilterMode.Exact:
					return CompareExact(obj);

				case FilterMode.Regex:
					return CompareRegex(obj);

				case FilterMode.Wildcard:
					return CompareWildcard(obj);
				
                default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private bool CompareExact(string obj)
		{
			// Any comparison other than CaseInsensitive, including unknown values, falls through
			// to the case-sensitive default.
			switch (Comparison)
			{
				default:
					// Uses string equality, which is ordinal and case-sensitive; a null obj simply
					// gives false.
					return Pattern == obj;

				case FilterComparison.CaseInsensitive:
					return Pattern.Equals(obj, StringComparison.OrdinalIgnoreCase);
			}
		}

		private bool CompareRegex(string obj)
		{
			switch (Comparison)
			{
				default:
					// The pattern is taken as a regex unanchored, so it matches anywhere in obj
					// unless it carries its own anchors.
					return System.Text.RegularExpressions.Regex.IsMatch(obj, Pattern);

				case FilterComparison.CaseInsensitive:
					return System.Text.RegularExpressions.Regex.IsMatch(obj, Pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			}
		}

		private bool CompareWildcard(string obj)
		{
			switch (Comparison)
			{
				default:
					// The wildcard is converted to a regex on every call; how it is anchored
					// depends on the conversion.
					return System.Text.RegularExpressions.Regex.IsMatch(obj, Utilities.Wildcard.ToRegexPattern(Pattern));

				case FilterComparison.CaseInsensitive:
					return System.Text.RegularExpressions.Regex.IsMatch(obj, Utilities.Wildcard.ToRegexPattern(Pattern), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			}
		}

        /// <summary>Allows for custom reading of element attributes.</summary>
        /// <param name="reader">The reader to read with.</param>
        protected override void ReadXmlAttributes(System.Xml.XmlReader reader)
		{
			base.ReadXmlAttributes(reader);

            // A "name" attribute takes precedence over "pattern"; "pattern" is required only when
            // "name" is absent or empty.
            Pattern = Utilities.XmlUtils.ReadAttribute(reader, "name");
			if (string.IsNullOrEmpty(Pattern))
			{
				Pattern = Utilities.XmlUtils.ReadRequiredAttributeString(reader, "pattern");
			}
			// Mode and comparison are read even when the attributes are absent; the resulting
			// defaults depend on the helper.
			Mode = Utilities.XmlUtils.ReadAttributeAsEnum<FilterMode>(reader, "mode");
			Comparison = Utilities.XmlUtils.ReadAttributeAsEnum<FilterComparison>(reader, "comparison");
		}

        /// <summary>Allows for custom writing of element attributes.</summary>
        /// <param name="writer">The writer to write with.</param>
        protected override void WriteXmlAttributes(System.Xml.XmlWriter writer)
		{
			base.WriteXmlAttributes(writer);

            // Only "pattern" is written, so a filter read from "name" is written back under
            // "pattern".
            Utilities.XmlUtils.WriteAttribute(writer, "pattern", Pattern);
            Utilities.XmlUtils.WriteAttribute(writer, "mode", Mode.ToString());
			Utilities.XmlUtils.WriteAttribute(writer, "comparison", Comparison.ToString());
		}

        /// <summary>Represents the current object as a string.</summary>
        /// <returns>A string representation of this <see cref="StringFilter"/>.</returns>
        public override string ToString()
		{
			return string.Format("{0}: {1} ({2}, {3})", GetType().Name, Pattern, Mode, Comparison);
		}
	}
}
