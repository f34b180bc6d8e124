/*
 * Loads a model's OptionsModel by ModelId and saves it back.
 */
namespace Vellalia.eSankey.Calculation.UI.Options
{
  public interface IOptionsModelRepository
  {
    OptionsModel Get(ModelId modelId);
    void Save(OptionsModel optionsModel);
  }
}
