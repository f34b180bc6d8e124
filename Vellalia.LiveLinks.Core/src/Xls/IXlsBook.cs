/*
 * Disposable workbook that fetches sheets, reports its file name and its saved and live state, and
 * can save itself. It raises sheet-change and closing events and manages named references by name
 * and scope.
 */
using System;

namespace Vellalia.LiveLinks.Xls
{
  public interface IXlsBook : IDisposable
  {
    bool TryGetSheet(string name, out IXlsSheet sheet, out string failureReason);

    string GetFullFilenameUNC();

    bool IsSaved();

    void SaveAs(string fullFilename);

    void StayOpen();

    bool IsLive { get; }

    bool Visible { get; set; }

    event EventHandler<XlsSheetCellChangedEventArgs> SheetChanged;

    event EventHandler<XlsBookClosingEventArgs> Closing;

    void SetSaved(bool value);

    void SetDisplayAlerts(bool value);

    void DeleteNamedReference(string name, string scope);

    void SetNamedReference(string name, string scope, string referencedSheet, string referencedCell);

    /// <summary>
    /// A named reference resolves to a sheet and cell pair, the same pair that SetNamedReference
    /// takes.
    /// </summary>
    bool TryResolveNamedReference(string name, string scope, out string referencedSheet, out string referencedCell);
  }
}
