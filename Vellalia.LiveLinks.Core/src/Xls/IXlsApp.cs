/*
 * Disposable spreadsheet application that gets a book for an XlsSource or returns a failure
 * reason.
 */
using System;

namespace Vellalia.LiveLinks.Xls
{
  public interface IXlsApp : IDisposable
  {
    bool TryGetBook(XlsSource source, out IXlsBook book, out string failureReason);    
  }
}
