namespace Vellalia.GraphModel.Core
{
    /// <summary>
    /// This is the compartment type for nodes. It proposes a fixed height plus proportional heights
    /// for the input and output sides.
    /// </summary>
    public interface INodeCompartment : ICompartment
    {
        /// <summary>
        /// Gets the fix extent.
        /// </summary>
        /// <value>A fix extent (height) proposal.</value>
        double FixExtent { get; }
        /// <summary>
        /// Gets the proportional extent input.
        /// </summary>
        /// <value>The proportional extent (height) input value.</value>
        double ProportionalExtentInput { get; }
        /// <summary>
        /// Gets the proportional extent output.
        /// </summary>
        /// <value>The proportional extent (height) output value.</value>
        double ProportionalExtentOutput { get; }
    }
}
