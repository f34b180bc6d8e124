using Ixvivex.Core.Runtime;

/// <summary>
/// The workbench with the rules and the graph mediator.
/// </summary>
internal static partial class TestWorkbench
{
    private static ProductProvider CreateProvider()
    {
        return CreateProvider("Graph Mediator Tests", false, "Ixvivex.Rules", "Ixvivex.Rules.Internal", "Ixvivex.GraphMediator", "Ixvivex.GraphMediator.UI",
                              "Ixvivex.GraphMediator.UI.Internal");
    }
}
