using System;

namespace Vellalia.ExcelScenarioAccess
{
    /// <summary>
    ///     Represents a scenario within an excel worksheet. This class is
    ///     responsible for holding the name and the name will identify the scenario in an excel worksheet.
    /// </summary>
    public class Scenario
    {
        /// <summary>
        ///     Constructor requiring the name of the scenario to set up.
        /// </summary>
        /// <param name="name">
        ///     Must not be null or an empty string (otherwise <see cref="ArgumentException" />
        ///     or <see cref="ArgumentNullException" /> will be thrown).
        /// </param>
        public Scenario(string name)
        {
            // Only null and exactly empty names are refused; whitespace-only names are accepted.
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            if (name == string.Empty)
                throw new ArgumentException("A scenario's name must not be empty!", nameof(name));

            Name = name;
        }

        /// <summary>
        ///     Returns the scenarios name.
        /// </summary>
        public string Name { get; }
    }
}
