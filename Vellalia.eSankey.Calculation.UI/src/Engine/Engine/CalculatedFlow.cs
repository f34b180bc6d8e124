using Vellalia.eSankey.Calculation.Engine.DomainModel;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// How the quantity of a flow came about.
    /// </summary>
    public enum CalculatedItemType
    {
        /// <summary>
        /// Entered by the user; the engine took it as given.
        /// </summary>
        Known,
        /// <summary>
        /// Computed by the engine.
        /// </summary>
        Result
    }

    /// <summary>
    /// One flow after a calculation: its entry (with the unit of the quantity), the quantity and
    /// whether the engine computed it.
    /// </summary>
    public class CalculatedFlow
    {
        public CalculatedFlow(Entry entry, double quantity, CalculatedItemType status)
        {
            Entry = entry;
            Quantity = quantity;
            Status = status;
        }

        public Entry Entry { get; }
        public double Quantity { get; }
        public CalculatedItemType Status { get; }
    }
}
