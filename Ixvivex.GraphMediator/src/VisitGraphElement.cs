namespace Ixvivex.GraphMediator
{
    /// <summary>
    /// Delegate for <see cref="IGraphNet.Accept(VisitGraphElement, object)"/>.
    /// </summary>
    /// <param name="graphElement">Graph element</param>
    /// <param name="accumulator">Accumulator</param>
    public delegate void VisitGraphElement(object graphElement, object accumulator);
}
