/*
 * Contract for one panel of a process specification editor. Init loads the panel with entries,
 * properties, the process, its specification, incoming and outgoing arrows, its index and
 * storages. Changed and OnChanged carry edit notifications, and EndEdit closes pending edits.
 * UpdateErrorState takes variable errors keyed by string and function errors keyed by int, and
 * returns the resulting level through its out parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.UI.Entries;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
  public interface ISpecificationPanel
  {
    Guid GUID { get; }
    int Index { get; }
    string Title { get; set; }
    DockStyle Dock { get; set; }
    bool Visible { get; set; }
    bool Disabled { get; }
    ImageList EntryImageList { get; set; }
    ExtensionType Capabilities { get; set; }
    void EndEdit();
    EventHandler Changed { get; set; }
    void OnChanged(object sender, EventArgs e);

    void Init(IEntryCollectionWithMru entries,
      PropertyCollection properties,
      ProcessModel node,
      ProcessSpecificationModel aSpecification,
      IEnumerable<ArrowModel> incomingArrows,
      IEnumerable<ArrowModel> outgoingArrows,
      int index,
      IEnumerable<StorageModel> storages);

    void UpdateErrorState(Dictionary<string, ICalculationError> varErrors, Dictionary<int, ICalculationError> functionErrors, out ErrorLevel errorLevel);
  }
}
