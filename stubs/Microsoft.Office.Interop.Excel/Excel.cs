// Stands in for Microsoft.Office.Interop.Excel (the Excel primary interop assembly), which only
// exists with Office on Windows. Only the members the live link code calls are here. The COM
// objects behind them never exist: Application cannot be created, as on a machine without Excel.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Excel itself. Creating it fails with "class not registered", as without Excel installed.
    /// </summary>
    public class Application
    {
        public Application()
        {
            throw new COMException("Microsoft Excel is not available.", unchecked((int)0x80040154));
        }

        public Workbooks Workbooks { get; }

        public Workbook ActiveWorkbook { get; }

        public void Quit()
        {
        }
    }

    public interface Workbooks : IEnumerable
    {
    }

    public delegate void WorkbookEvents_SheetChangeEventHandler(object Sh, Range Target);

    public delegate void WorkbookEvents_BeforeCloseEventHandler(ref bool Cancel);

    public interface Workbook
    {
        Sheets Worksheets { get; }

        object ActiveSheet { get; }

        Application Application { get; }

        string FullName { get; }

        event WorkbookEvents_SheetChangeEventHandler SheetChange;

        event WorkbookEvents_BeforeCloseEventHandler BeforeClose;
    }

    public interface Sheets : IEnumerable
    {
        int Count { get; }

        object this[object Index] { get; }
    }

    public interface Worksheet
    {
        string Name { get; }

        Range Range { get; }
    }

    /// <summary>
    /// The interop Range is both a cell range and its own indexer (Range[cell1, cell2], Item[row, column]).
    /// </summary>
    public interface Range
    {
        Range this[object Cell1, object Cell2 = null] { get; }

        int Count { get; }

        int Row { get; }

        int Column { get; }

        Worksheet Worksheet { get; }

        /// <summary>
        /// The parameterized property Address, read as Address[ReferenceStyle: ...].
        /// </summary>
        RangeAddress Address { get; }

        string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null);
    }

    public interface RangeAddress
    {
        string this[object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null] { get; }
    }

    public interface Name
    {
    }

    public interface Names : IEnumerable
    {
        int Count { get; }
    }

    public interface WorksheetFunction
    {
    }

    public enum XlReferenceStyle
    {
        xlA1 = 1
    }

    public enum XlWindowState
    {
    }
}
