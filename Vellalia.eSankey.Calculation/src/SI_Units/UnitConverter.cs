/*
 * Reads unit groups from an XML units file, or from a resource in the assembly, into three tables:
 * groups by name, units by name and units by symbol. It converts a value between two units of one
 * group by going through the group's base unit. ParseUnitString uses a regular expression to split
 * text into a number and a unit, falls back to a default unit, then runs the same conversion.
 * LoadUnitsFile fills the tables that every other method reads.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace Vellalia.eSankey.Calculation.SI_Units
{
    /// <summary>
    /// Holds the unit groups of a units file. A value in a unit is (value + PreAdder) * Multiplier
    /// + Adder in the base unit of its group.
    /// </summary>
    public class UnitConverter : IUnitConverter
    {
        private const string DefaultUnitsResource = "Vellalia.eSankey.Calculation.SI_Units.units.xml";

        /// <summary>
        /// Group 1 is an optionally signed run of digits, dots or commas with an optional exponent,
        /// and group 2 is the trimmed rest; for example, " 12.5 kg " gives "12.5" and "kg", while
        /// "kg" alone does not match.
        /// </summary>
        private static readonly Regex s_ValueAndUnit = new Regex(@"^\s*([+-]?[0-9.,]+(?:[eE][+-]?[0-9]+)?)\s*(.*?)\s*$");

        private readonly GroupTable m_Groups = new GroupTable();
        private readonly UnitTable m_Units = new UnitTable();
        private readonly SymbolTable m_Symbols = new SymbolTable();

        public GroupTable UnitGroups { get { return m_Groups; } }

        public void LoadUnitsFile(string fileName)
        {
            // The tables are cleared before reading, so a file that fails to load leaves no units
            // rather than the earlier ones.
            m_Groups.Clear();
            m_Units.Clear();
            m_Symbols.Clear();

            XmlDocument document = new XmlDocument();
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    using (Stream stream = typeof(UnitConverter).Assembly.GetManifestResourceStream(DefaultUnitsResource))
                        document.Load(stream);
                }
                else
                {
                    document.Load(fileName);
                }
            }
            catch (Exception e)
            {
                // Any exception from opening or parsing the XML is rethrown as UnitFileException
                // carrying the original message.
                throw new UnitFileException("The units file could not be read.", e.Message);
            }

            foreach (XmlElement groupElement in document.SelectNodes("/units/group"))
            {
                UnitGroup group = new UnitGroup();
                group.Name = groupElement.GetAttribute("name");
                m_Groups[group.Name] = group;

                foreach (XmlElement unitElement in groupElement.SelectNodes("unit"))
                {
                    UnitEntry unit = new UnitEntry();
                    unit.Name = unitElement.GetAttribute("name");
                    unit.DefaultSymbol = unitElement.GetAttribute("symbol");
                    // Missing attributes mean no offsets and a multiplier of 1, so such a unit
                    // equals the base unit.
                    unit.PreAdder = ReadFactor(unitElement, "preAdder", 0.0);
                    unit.Adder = ReadFactor(unitElement, "adder", 0.0);
                    unit.Multiplier = ReadFactor(unitElement, "multiplier", 1.0);

                    group.AddUnit(unit);
                    m_Units[unit.Name] = unit;
                    m_Symbols[unit.DefaultSymbol] = unit;
                    foreach (XmlElement symbolElement in unitElement.SelectNodes("symbol"))
                        m_Symbols[symbolElement.InnerText] = unit;
                }
            }
        }

        private static double ReadFactor(XmlElement element, string name, double defaultValue)
        {
            string text = element.GetAttribute(name);
            // Parsed with the invariant culture, so '.' is the decimal separator; this runs
            // outside the try above, so a bad number is not turned into UnitFileException.
            return text.Length == 0 ? defaultValue : double.Parse(text, CultureInfo.InvariantCulture);
        }

        public UnitResult ConvertUnits(double value, string fromUnit, string toUnit, out double result)
        {
            double factor;
            // The factor is computed here but not returned.
            return Convert(value, FindUnit(fromUnit), FindUnit(toUnit), out result, out factor);
        }

        public string[] GetSymbolsForUnit(string unitName)
        {
            UnitEntry unit = m_Units[unitName];
            return unit == null ? new string[0] : m_Symbols[unit];
        }

        public IUnitEntry[] DataEntryUnits(string unitName)
        {
            // An unknown unit has no group, which gives an empty array.
            UnitGroup group = FindGroup(FindUnit(unitName));
            return group == null ? new IUnitEntry[0] : group.ToArray();
        }

        public UnitResult ParseUnitString(string expression, string defaultUnit, string outputUnit, out double inValue, out double outValue, out string unit, out double factor)
        {
            inValue = 0.0;
            outValue = 0.0;
            unit = string.Empty;
            factor = 0.0;

            Match match = s_ValueAndUnit.Match(expression ?? string.Empty);
            if (!match.Success)
                return UnitResult.BadValue;

            // Unlike the units file, this uses the current culture and allows thousands
            // separators; for example, "1,500 g" under en-US reads as 1500.
            if (!double.TryParse(match.Groups[1].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out inValue))
                return UnitResult.BadValue;

            // A unit given in the text wins; otherwise defaultUnit is used, and null becomes
            // empty, which FindUnit turns into null and Convert into UnitNotFound.
            unit = match.Groups[2].Value.Length > 0 ? match.Groups[2].Value : defaultUnit ?? string.Empty;
            return Convert(inValue, FindUnit(unit), FindUnit(outputUnit), out outValue, out factor);
        }

        /// <summary>
        /// A unit is looked up by one of its symbols first, then by its name.
        /// </summary>
        private UnitEntry FindUnit(string unit)
        {
            if (string.IsNullOrEmpty(unit))
                return null;

            // Symbols are tried first, so a string that is a symbol of one unit and the name of
            // another resolves to the unit with that symbol.
            return m_Symbols[unit] ?? m_Units[unit];
        }

        private UnitGroup FindGroup(UnitEntry unit)
        {
            if (unit == null)
                return null;

            // A linear search by unit name, where the first group that contains the name wins.
            foreach (UnitGroup group in m_Groups.GetAllGroups())
            {
                if (group.IsInGroup(unit.Name))
                    return group;
            }
            return null;
        }

        private UnitResult Convert(double value, UnitEntry from, UnitEntry to, out double result, out double factor)
        {
            result = 0.0;
            factor = 0.0;

            if (from == null || to == null)
                return UnitResult.UnitNotFound;

            // Units from different groups are not converted.
            if (FindGroup(from) != FindGroup(to))
                return UnitResult.UnitMismatch;

            // Example: if one unit has pre-adder 0, multiplier 1 and adder 273.15, and the target
            // unit has no offsets, then 20 gives a base value of 293.15 and a result of (293.15 -
            // 0) / 1 - 0 = 293.15.
            double baseValue = (value + from.PreAdder) * from.Multiplier + from.Adder;
            // Applies the target unit's formula in reverse: subtract its adder, divide by its
            // multiplier, then subtract its pre-adder.
            result = (baseValue - to.Adder) / to.Multiplier - to.PreAdder;
            // The ratio of the multipliers, ignoring offsets, so for units with offsets it is not
            // result/value; for example, multiplier 1000 to multiplier 1 gives 1000.
            factor = from.Multiplier / to.Multiplier;
            return UnitResult.NoError;
        }
    }
}
