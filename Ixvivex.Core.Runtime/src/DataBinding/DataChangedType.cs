namespace Ixvivex.Core.Runtime.DataBinding
{
    /// <summary>
    /// The kind of a data change sent over the data binding message bus.
    /// </summary>
    public enum DataChangedType
    {
        Data,
        DataAdded,
        DataChanged,
        DataProviderChanged,
        EvaluationConditionsChanged,
        Execute,
        Invalidated,
        Modified,
        Parameters,
        Selection,
        State,
        Synchronized
    }
}
