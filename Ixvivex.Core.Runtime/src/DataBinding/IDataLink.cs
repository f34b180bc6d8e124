using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.DataBinding
{
    /// <summary>
    /// Links a source to destinations (e.g. an action to menu items), with parameters per destination.
    /// </summary>
    public interface IDataLink : IConfigurable<object>
    {
        string Id { get; }

        object Source { get; }

        IDataProvider DataProvider { get; }

        Ixvivex.Core.Utilities.IReadOnlyCollection<object> Destinations { get; }

        bool CanProvideDefaultDestination { get; }

        object ProvideDefaultDestination(IParameter[] parameters);

        IParameter[] GetParametersForDestination(object destination);

        object[] GetDestinationsEqualingParameter(IParameter parameter);

        void Link(object destination, IParameter[] parameters);

        void Unlink(object destination);
    }
}
