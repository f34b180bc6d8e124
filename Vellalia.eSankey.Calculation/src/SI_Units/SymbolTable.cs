/*
 * Two-way index between unit symbols and UnitEntry objects: one dictionary maps each symbol to its
 * unit, the other collects the symbols per unit. The symbol setter keeps both in step by removing
 * the symbol from its previous unit's set before adding it to the new one, and Clear empties both
 * together.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.eSankey.Calculation.SI_Units
{
	internal class SymbolTable
	{
	    private readonly Dictionary<string, UnitEntry> m_SymbolUnitMapping = new Dictionary<string, UnitEntry>();
        private readonly Dictionary<IUnitEntry, HashSet<string>> m_SymbolsPerUnit = new Dictionary<IUnitEntry, HashSet<string>>();

		public UnitEntry this[string symbolName]
		{
			get 
            {
                UnitEntry entry;
                return m_SymbolUnitMapping.TryGetValue(symbolName, out entry) ? entry : null;
            }
			set 
            {
                UnitEntry prevEntry;
                if(m_SymbolUnitMapping.TryGetValue(symbolName, out prevEntry) && prevEntry != null)
                    m_SymbolsPerUnit[prevEntry].Remove(symbolName);

                m_SymbolUnitMapping[symbolName] = value;
                // Assigning null keeps the symbol key mapped to null, so the getter returns null
                // and the symbol belongs to no unit's set.
                if (value == null)
                    return;

                HashSet<string> symbols;
                if (!m_SymbolsPerUnit.TryGetValue(value, out symbols))
                {
                    symbols = new HashSet<string>();
                    m_SymbolsPerUnit.Add(value, symbols);
                }
                symbols.Add(symbolName);
            }
		}

	    public string[] this[UnitEntry unit]
	    {
            get
            {
                HashSet<string> symbols;
                // Returns a fresh array, so callers cannot change the stored set; unknown units
                // give an empty array.
                return m_SymbolsPerUnit.TryGetValue(unit, out symbols)
                           ? symbols.ToArray()
                           : new string[0];
            }
	    }

        public void Clear()
        {
            m_SymbolUnitMapping.Clear();
            m_SymbolsPerUnit.Clear();
        }
    }
}
