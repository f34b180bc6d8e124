using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.DataBinding
{
    /// <summary>
    /// Provides the data a data link shows, selected by parameters.
    /// </summary>
    public interface IDataProvider
    {
        string Id { get; }

        object[] GetData(IParameter[] parameters);
    }
}
