/*
 * Records one closed dialog as an application event: id, nullable result and open time, with close
 * time taken from DateTime.UtcNow at construction and Duration as their difference.
 */
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.Advanced {
  public class DialogShown : ApplicationEvent {

    public DialogShown(DialogId id, bool? result, System.DateTime openedTime) {
      Id = id;
      Result = result;
      OpenedTime = openedTime;
      ClosedTime = System.DateTime.UtcNow;
      Duration = ClosedTime - OpenedTime;
    }

    public DialogId Id { get; }

    public bool? Result { get; }

    public System.DateTime OpenedTime { get; }

    public System.DateTime ClosedTime { get; }

    public System.TimeSpan Duration { get; }
  }
}
