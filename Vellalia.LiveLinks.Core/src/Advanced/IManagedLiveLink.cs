/*
 * Writable ILiveLink whose new members give Source, Value and UpdateMethod setters, add a settable
 * State, and save or restore the link through mementos.
 */
using Vellalia.Common.Core.Memento;

namespace Vellalia.LiveLinks.Advanced
{
  public interface IManagedLiveLink : ILiveLink
  {
    new LiveLinkSource Source { get; set; }
    new object Value { get; set; }
    new LiveLinkUpdateMethod UpdateMethod { get; set; }
    LiveLinkState State { get; set; }

    void NotifyUpdateAttempted();

    IMemento CreateMemento ();

    void SetMemento (IMemento value);
  }
}
