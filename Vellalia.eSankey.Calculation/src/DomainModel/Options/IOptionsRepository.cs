/*
 * Contract for reading and saving the calculation options of one model.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Options
{
    public interface IOptionsRepository
    {
        bool TryGetOptions(ModelId modelId, out Options options);
        void Save(ModelId modelId, Options options);
    }
}
