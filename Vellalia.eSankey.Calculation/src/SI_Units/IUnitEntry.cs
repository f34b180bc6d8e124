namespace Vellalia.eSankey.Calculation.SI_Units
{
    /// <summary>
    /// Interface for an entry in a UnitGroup
    /// </summary>
    public interface IUnitEntry
    {
        string Name { get; }
        string DefaultSymbol { get; }
        /// <summary>
        /// PreAdder, Adder and Multiplier can be set, while Name and DefaultSymbol cannot.
        /// </summary>
        double PreAdder { get; set; }
        double Adder { get; set; }
        double Multiplier { get; set; }
    }
}
