/*
 * Builds a plain-text tree of unit groups and their symbols from the default unit converter, once
 * per instance. Every request gets a new SiUnitsModel over that cached text.
 */
using System.Linq;
using System.Text;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.SI_Units;

namespace Vellalia.eSankey.Calculation.UI.SiUnits
{
    [IoC]
    internal class SiUnitsProvider : ISiUnitsProvider
    {
        private readonly IUnitConverter m_UnitConverter;
        private readonly string m_UnitTypesAndUnits;

        public SiUnitsProvider()
        {
            m_UnitConverter = Units.DefaultUnitConverter();
            // The converter must be set before this call, because building the tree reads it.
            m_UnitTypesAndUnits = CreateUnitsTreeString();
        }

        public SiUnitsModel GetSiUnitsModel()
        {
            return new SiUnitsModel(m_UnitTypesAndUnits);
        }

        private string CreateUnitsTreeString()
        {
            var sb = new StringBuilder();

            foreach (var @group in m_UnitConverter.UnitGroups.GetAllGroups().OrderBy(u => u.Name))
            {
                // Groups are visited in name order; the BuiltIn group and groups with no units are
                // skipped.
                if (@group.Name == "BuiltIn")
                {
                    continue;
                }

                var array = @group.ToArray();
                if (!array.Any())
                {
                    continue;
                }

                sb.AppendLine(@group.Name);

                foreach (var unit in array)
                {
                    sb.AppendLine($"\t{unit.DefaultSymbol}");

                    // Each unit prints its default symbol first and then every other symbol, all
                    // tab-indented; a unit with symbols a and b and default b yields "\tb" then
                    // "\ta".
                    foreach (var symbol in m_UnitConverter.GetSymbolsForUnit(unit.Name))
                    {
                        if (symbol == unit.DefaultSymbol)
                        {
                            continue;
                        }
                        sb.AppendLine($"\t{symbol}");
                    }
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
