/*
 * Raises events when a handle is created or destroyed, and hands out the last handle if one is
 * available.
 */
using System;

namespace Vellalia.LiveLinks.Advanced
{
  public interface IHandleProvider
  {
    event EventHandler HandleCreated;

    event EventHandler HandleDestroyed;

    bool TryGetLastHandle(out IntPtr handle);
  }
}
