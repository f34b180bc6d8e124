/*
 * Disposable sheet that reads cells by reference, writes values, shows a link's cell, can be
 * renamed and reports whether it was deleted. Its Try methods return failure reasons.
 */
using System;

namespace Vellalia.LiveLinks.Xls
{
  public interface IXlsSheet : IDisposable
  {
    bool TryGetCell(string cellReference, out IXlsCell xlsCell, out string failureReason);

    void SetValue(string cellReference, object value);

    bool TryShowCell(ILiveLink link, out string failureReason);

    string Name { get; }

    void Rename(string value);

    bool Deleted { get; }
  }
}
