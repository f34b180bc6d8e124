/*
 * Exposes the application window's native handle as an IntPtr.
 */
using System;

namespace Vellalia.eSankey.Calculation.UI
{
  public interface IApplicationWindowHandle
  {
    IntPtr Handle { get; }
  }
}
