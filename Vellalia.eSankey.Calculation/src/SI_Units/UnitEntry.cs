/*
 * Holds one unit's name, default symbol and three numeric factors as plain settable properties;
 * how pre-adder, adder and multiplier combine is left to the code that reads them.
 */
namespace Vellalia.eSankey.Calculation.SI_Units
{
	public class UnitEntry : IUnitEntry
	{
		private string m_Name;
		private string m_DefaultSymbol;
		private double m_PreAdder;
		private double m_Adder;
		private double m_Multiplier;
		
		public string Name        { get { return m_Name;}           set { m_Name = value;}}
		public string DefaultSymbol       { get { return m_DefaultSymbol; } set { m_DefaultSymbol = value; } }
		public double PreAdder    { get { return m_PreAdder;}       set { m_PreAdder = value;}}
		public double Adder       { get { return m_Adder;}          set { m_Adder = value;}}
		public double Multiplier  { get { return m_Multiplier;}     set { m_Multiplier = value;}}

		/// <summary>
		/// Strings start empty and numbers at 0.0, so no field is null after construction.
		/// </summary>
		public UnitEntry()		
		{
			m_Name = "";
			m_DefaultSymbol = "";
			m_PreAdder = 0.0;
			m_Adder = 0.0;
			m_Multiplier = 0.0;
		}
    }
}
