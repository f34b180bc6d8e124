/*
 * Something a live link can attach to. It reports changes through an event and can validate a
 * value, returning an error message.
 */
using System;

namespace Vellalia.LiveLinks
{
  public interface ILiveLinkTarget
  {
    string Description { get; }

    ILiveLink Link { get; set; }

    event EventHandler<LiveLinkTargetChangedEventArgs> Changed;

    bool Linked { get; }

    bool ValidateValue (object value, out string validationError);
  }
}
