/*
 * Disposable cell that exposes its value, its error state and error text, and whether it holds a
 * formula.
 */
using System;

namespace Vellalia.LiveLinks.Xls
{
  public interface IXlsCell : IDisposable
  {
    object Value { get; }

    bool IsValueError { get; }

    string ValueErrorText { get; }

    bool IsFormula { get; }
  }
}
