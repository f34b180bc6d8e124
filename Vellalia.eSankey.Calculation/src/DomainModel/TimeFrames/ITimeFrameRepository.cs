/*
 * Contract for reading and saving the time frame of a model.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.TimeFrames
{
    public interface ITimeFrameRepository
    {
        bool TryGetTimeFrame(ModelId modelId, out TimeFrame timeFrame);
        void Save(ModelId modelId, TimeFrame timeFrame);
    }
}
