namespace Ixvivex.Core.Runtime.Filters
{
    /// <summary>
    /// Describes a filter contributed through an extension: its name, the interface it filters by
    /// and the type that implements it.
    /// </summary>
    public interface IFilterProvider
    {
        string Name { get; }

        string Interface { get; }

        string Implementation { get; }
    }
}
