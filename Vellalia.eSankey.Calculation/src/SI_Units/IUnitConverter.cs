namespace Vellalia.eSankey.Calculation.SI_Units
{
    /// <summary>
    /// Converts values between the units of one unit group, as read from a units file.
    /// </summary>
    public interface IUnitConverter
    {
        GroupTable UnitGroups { get; }

        /// <summary>
        /// An empty file name loads the units file shipped with this assembly. Throws
        /// UnitFileException when the file cannot be read.
        /// </summary>
        void LoadUnitsFile(string fileName);

        UnitResult ConvertUnits(double value, string fromUnit, string toUnit, out double result);

        string[] GetSymbolsForUnit(string unitName);

        /// <summary>
        /// The units of the group the given unit belongs to, or an empty array.
        /// </summary>
        IUnitEntry[] DataEntryUnits(string unitName);

        /// <summary>
        /// Reads a number followed by a unit from expression (defaultUnit when the text has none)
        /// and converts it to outputUnit.
        /// </summary>
        UnitResult ParseUnitString(string expression, string defaultUnit, string outputUnit, out double inValue, out double outValue, out string unit, out double factor);
    }
}
