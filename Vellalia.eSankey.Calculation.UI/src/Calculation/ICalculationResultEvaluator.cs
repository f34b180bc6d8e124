/*
 * Evaluates a model's exported flows, given the translation context and the advanced-calculation
 * flag, into an IEvaluatedCalculationResult.
 */
using Vellalia.eSankey.Calculation.Engine.Translation;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  internal interface ICalculationResultEvaluator
  {
    IEvaluatedCalculationResult Evaluate(ModelId modelId, ExportFlowsResult exportFlowsResult, bool advancedCalculation, NetTranslationContext context);
  }
}
