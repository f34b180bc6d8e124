/*
 * Gets and sets cell values keyed by process item, and known flow values keyed by arrow entry.
 */
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public interface IExcelCellSupport
  {
    Dictionary<ProcessItemId, double> ExcelCellValues { get; set; }
    Dictionary<ArrowEntry, double> KnowFlows { get; set; }
  }
}
