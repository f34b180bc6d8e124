/*
 * Exports a model's result collection into the ExportFlowsResult that
 * ICalculationResultEvaluator.Evaluate takes.
 */
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.Engine.Translation;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
  internal interface IExportCalculatedFlows
  {
    ExportFlowsResult Export(ResultCollection results, NetTranslationContext context, ModelId modelId);
  }
}
