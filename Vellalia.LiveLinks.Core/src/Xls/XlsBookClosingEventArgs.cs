using System;

namespace Vellalia.LiveLinks.Xls
{
    /// <summary>
    /// An open workbook is being closed in the application.
    /// </summary>
    public class XlsBookClosingEventArgs : EventArgs
    {
    }
}
