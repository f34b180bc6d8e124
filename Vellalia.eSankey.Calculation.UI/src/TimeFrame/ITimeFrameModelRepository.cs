/*
 * Loads a model's TimeFrameModel by ModelId and saves one back.
 */
namespace Vellalia.eSankey.Calculation.UI.TimeFrame
{
  public interface ITimeFrameModelRepository
  {
    TimeFrameModel Get(ModelId modelId);
    void Save(TimeFrameModel model);
  }
}
