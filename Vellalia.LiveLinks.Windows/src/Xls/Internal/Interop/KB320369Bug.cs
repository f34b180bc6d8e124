/*
 * Wraps the Excel COM calls that the Xls interop code needs (reading properties, setting
 * properties and invoking methods) in late-bound reflection calls made through InvokeMember. Most
 * calls go through DoWithRetry. It runs the call, reports each success or failure to the retry
 * callback given at construction, and repeats a failed call while that callback returns true. COM
 * and reflection failures are turned into LiveLinkException, with a user-facing message chosen by
 * GetComExceptionMessage. An instance holds no state besides the callback; the culture is shared
 * by all instances.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Vellalia.LiveLinks.Advanced;
using Application = Microsoft.Office.Interop.Excel.Application;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Vellalia.LiveLinks.Windows.Xls.Internal.Interop
{
    internal class KB320369Bug
    {
        /// <summary>
        /// COM error code that GetComExceptionMessage treats as Excel being busy.
        /// COMException.ErrorCode is a signed int, so the code is written as a negative literal.
        /// </summary>
        private const int E_CallRejected = -2147418111;

        /// <summary>
        /// A fixed culture created once from LCID 1033 and passed to each InvokeMember call, so
        /// argument and result conversion does not depend on the calling thread's culture.
        /// </summary>
        private static readonly CultureInfo m_Culture = new CultureInfo(1033);

        /// <summary>
        /// Called after each attempt in DoWithRetry with the outcome, the key "Excel" and the
        /// localized application name. After a failure its return value decides whether the call
        /// runs again, so retrying continues for as long as it returns true.
        /// </summary>
        private readonly Func<ExternalApplicationAccessResult, string, string, bool> m_RetryFailedExcelCall;

        public KB320369Bug(Func<ExternalApplicationAccessResult, string, string, bool> retryFailedExcelCall)
        {
            m_RetryFailedExcelCall = retryFailedExcelCall;
        }

        /// <summary>
        /// The original exception is kept as the inner exception, so COM details stay available
        /// behind the user-facing message.
        /// </summary>
        private static LiveLinkException WrapException(Exception exception)
        {
            return new LiveLinkException(GetComExceptionMessage(exception), exception);
        }

        /// <summary>
        /// The busy message is used only when the exception itself is a COMException with
        /// E_CallRejected. Otherwise the inner exception's message is used, which for a
        /// TargetInvocationException is the target's own error. With neither, null goes to the
        /// message formatter.
        /// </summary>
        private static string GetComExceptionMessage(Exception exception)
        {
            if ((exception as COMException)?.ErrorCode == E_CallRejected)
            {
                return Messages.XlsCannotAccessExcelDueToExcelIsBusy();
            }

            if (exception.InnerException != null)
            {
                return Messages.XlsFailedToAccessExcel(exception.InnerException.Message);
            }

            return Messages.XlsFailedToAccessExcel(null);
        }

        /// <summary>
        /// <para>Executes the action and retries it as long as the retry callback asks for it.</para>
        /// <see href="http://support.microsoft.com/kb/320369">KB320369</see>
        /// </summary>
        private object DoWithRetry(Func<object> action)
        {
            // Holds the wrapped failure of the latest attempt; only the last one is thrown once
            // the callback declines another try.
            Exception exception;

            // Example: the first attempt throws a COMException, the callback returns true, and the
            // second attempt succeeds. The callback then receives Succeeded and the result is
            // returned. If the callback had returned false, the wrapped exception would be thrown
            // instead.
            do
            {
                try
                {
                    var result = action.Invoke();
                    // Success is reported before the result is returned; the callback's return
                    // value is ignored in this case.
                    m_RetryFailedExcelCall(ExternalApplicationAccessResult.Succeeded, "Excel", Messages.XlsExcelApplicationName());
                    return result;
                }
                catch (COMException e)
                {
                    // Both direct COM failures and TargetInvocationException are wrapped, because
                    // InvokeMember wraps exceptions thrown by the target in the latter. Any other
                    // exception type leaves the loop without being reported to the callback.
                    exception = WrapException(e);
                }
                catch (System.Reflection.TargetInvocationException exceptionWrap)
                {
                    exception = WrapException(exceptionWrap);
                }
            } while (m_RetryFailedExcelCall(ExternalApplicationAccessResult.Failed, "Excel", Messages.XlsExcelApplicationName()));

            // Thrown as a new LiveLinkException, so callers catching COMException do not see
            // failures of retried calls.
            throw exception;
        }

        private object InvokeProperty(object target, string name, params object[] args)
        {
            // Dispatched by member name on the runtime type of the COM object; args act as
            // property index arguments.
            return DoWithRetry(() => target.GetType()
                .InvokeMember(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty, null, target, args, m_Culture));
        }

        private object InvokePropertyWithoutRetry(object target, string name, params object[] args)
        {
            // Same lookup as InvokeProperty, but a failure propagates at once, without the retry
            // callback being asked.
            return target.GetType()
                .InvokeMember(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty, null, target, args, m_Culture);
        }

        private object InvokePropertySet(object target, string name, params object[] args)
        {
            return DoWithRetry(() => target.GetType()
                .InvokeMember(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.SetProperty, null, target, args, m_Culture));
        }

        private object InvokeMethod(object target, string name, params object[] args)
        {
            // Only BindingFlags.InvokeMethod is given, so the name must resolve to a callable
            // method.
            return DoWithRetry(() => target.GetType()
                .InvokeMember(name, System.Reflection.BindingFlags.InvokeMethod, null, target, args, m_Culture));
        }

        public Microsoft.Office.Interop.Excel.Workbook Add(Application application)
        {
            return (Microsoft.Office.Interop.Excel.Workbook)InvokeMethod(application.Workbooks, "Add");
        }

        public string GetWorksheetName(Microsoft.Office.Interop.Excel.Worksheet wks)
        {
            return (string)InvokeProperty(wks, "Name");
        }

        public string GetWorkbookFullName(Microsoft.Office.Interop.Excel.Workbook wkb)
        {
            return (string)InvokeProperty(wkb, "FullName");
        }

        public bool IsWorkbookSaved(Microsoft.Office.Interop.Excel.Workbook wkb)
        {
            return (bool)InvokeProperty(wkb, "Saved");
        }

        public void SetApplicationDisplayAlerts(Application xls, bool value)
        {
            InvokePropertySet(xls, "DisplayAlerts", value);
        }

        public void CloseWorkbook(Microsoft.Office.Interop.Excel.Workbook workbook, string filename)
        {
            // A null or empty filename closes without saving. Otherwise Close receives true and
            // the filename, for example Close(true, path, null).
            var saveChanges = !string.IsNullOrEmpty(filename);
            InvokeMethod(workbook, "Close", saveChanges, filename, null);
        }

        /// <summary>
        /// Closes workbook without saving changes.
        /// </summary>
        /// <param name="workbook"></param>
        public void CloseWorkbook(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            CloseWorkbook(workbook, null);
        }

        public bool? HasFormula(Range rng)
        {
            // The nullable cast lets a null property value come back as null rather than throwing.
            return (bool?)InvokeProperty(rng, "HasFormula");
        }

        public bool GetVisibility(Application application)
        {
            return (bool)InvokeProperty(application, "Visible");
        }

        public void SetVisibility(Application application, bool value)
        {
            InvokePropertySet(application, "Visible", value);
        }

        public void Activate(Microsoft.Office.Interop.Excel.Worksheet wks)
        {
            InvokeMethod(wks, "Activate");
        }

        public void SetWindowState(Application xls, Microsoft.Office.Interop.Excel.XlWindowState xlWindowState)
        {
            InvokePropertySet(xls, "WindowState", xlWindowState);
        }

        public void SetWorkbookSaved(Microsoft.Office.Interop.Excel.Workbook activeWorkbook, bool value)
        {
            InvokePropertySet(activeWorkbook, "Saved", value);
        }

        public void SelectRange(Range range)
        {
            InvokeMethod(range, "Select");
        }

        public Microsoft.Office.Interop.Excel.Workbook OpenWorkbook(Application xls, string filename, bool readOnly)
        {
            try
            {
                // The Workbooks collection is fetched directly, outside the retry logic.
                var workbooks = xls.Workbooks;

                try
                {
                    // Arguments after ReadOnly are Type.Missing so Excel applies its own defaults;
                    // the second argument is false.
                    return (Microsoft.Office.Interop.Excel.Workbook)InvokeMethod(workbooks, "Open", filename, false, readOnly, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
                finally
                {
                    // Released whether Open returned or failed, so this COM reference is dropped
                    // in both cases.
                    Marshal.ReleaseComObject(workbooks);
                }
            }
            catch (COMException e)
            {
                // Catches only failures from the direct Workbooks access; failures inside
                // InvokeMethod already arrive as LiveLinkException and pass through unchanged.
                throw WrapException(e);
            }
        }

        public string GetText(Range rng)
        {
            return (string)InvokeProperty(rng, "Text");
        }

        public object GetValue(Range rng)
        {
            return InvokeProperty(rng, "Value");
        }

        public string GetNameValue(Microsoft.Office.Interop.Excel.Name name)
        {
            return (string)InvokeProperty(name, "Name");
        }

        public Microsoft.Office.Interop.Excel.WorksheetFunction GetWorksheetFunction(Application application)
        {
            return (Microsoft.Office.Interop.Excel.WorksheetFunction)InvokeProperty(application, "WorksheetFunction");
        }

        public bool? IsError(Microsoft.Office.Interop.Excel.WorksheetFunction worksheetFunction, object value)
        {
            return (bool?)InvokeMethod(worksheetFunction, "IsError", value);
        }

        public  void SetValue(Microsoft.Office.Interop.Excel.Worksheet worksheet, string cell, object value)
        {
            // The Range lookup is a direct COM call; only the Value assignment goes through retry.
            var range = worksheet.Range[cell];
            InvokePropertySet(range, "Value", value);
        }

        public void SetWorksheetName(Microsoft.Office.Interop.Excel.Worksheet ws, string value)
        {
            InvokePropertySet(ws, "Name", value);
        }

        public void SaveAs(Microsoft.Office.Interop.Excel.Workbook workbook, string filename)
        {
            InvokeMethod(workbook, "SaveAs", filename);
        }

        public void DeleteWorksheet(Microsoft.Office.Interop.Excel.Worksheet sheet)
        {
            InvokeMethod(sheet, "Delete");
        }

        public void DeleteNamedRange(Microsoft.Office.Interop.Excel.Workbook workbook, string namedCell, string definingSheetOrNull)
        {
            // Each name is read through InvokeProperty, so a busy Excel can trigger the retry
            // callback once per name.
            var names = (Microsoft.Office.Interop.Excel.Names)InvokeProperty(workbook, "Names");

            foreach (var name in names)
            {
                var rangeName = (string)InvokeProperty(name, "Name");

                // A name matches if XlsBook.MatchesWithWorksheetName accepts it for the given
                // sheet, or if it equals namedCell exactly.
                if (XlsBook.MatchesWithWorksheetName(rangeName, namedCell, definingSheetOrNull) || rangeName == namedCell)
                {
                    // Only the first matching name is deleted; if none matches, the method returns
                    // without a change.
                    InvokeMethod(name, "Delete");
                    return;
                }
            }
        }

        public void SetNamedRange(Microsoft.Office.Interop.Excel.Worksheet scopedSheet, Microsoft.Office.Interop.Excel.Worksheet referencedSheet, string namedCell, string cell)
        {
            // Names are taken from scopedSheet so the new name is scoped to that sheet, while the
            // range it refers to may lie on referencedSheet.
            var names = (Microsoft.Office.Interop.Excel.Names)InvokeProperty(scopedSheet, "Names");
            var address = referencedSheet.Range[cell];
            SetName(namedCell, names, address);
        }

        public void SetNamedRange(Microsoft.Office.Interop.Excel.Workbook book, Microsoft.Office.Interop.Excel.Worksheet sheet, string name, string cell)
        {
            // Names come from the workbook here, so the name is added at workbook scope.
            var names = (Microsoft.Office.Interop.Excel.Names)InvokeProperty(book, "Names");
            var address = sheet.Range[cell];
            SetName(name, names, address);
        }

        private void SetName(string namedCell, Microsoft.Office.Interop.Excel.Names names, Range address)
        {
            // Adds the name referring to the given range, with true as the third argument; the
            // remaining optional arguments are left missing.
            InvokeMethod(names, "Add", namedCell, address, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }

        public bool TryGetRange(Microsoft.Office.Interop.Excel.Worksheet worksheet, string cellReference, out Range range, out string failureReason)
        {
            try
            {
                // Asks for the range from the cell to itself, as a direct call without retry. A
                // COM failure becomes a false result with a message instead of an exception.
                range = worksheet.Range[cellReference, cellReference];

                if (range == null)
                {
                    failureReason = Messages.XlsCannotGetRangeForInvalidCellReference(cellReference);
                    return false;
                }

                failureReason = null;
                return true;
            }
            catch (COMException e)
            {
                failureReason = GetComExceptionMessage(e);
                range = null;
                return false;
            }
        }

        public Microsoft.Office.Interop.Excel.Names GetNames(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            return (Microsoft.Office.Interop.Excel.Names)InvokeProperty(workbook, "Names");
        }

        public Microsoft.Office.Interop.Excel.Name GetName(Microsoft.Office.Interop.Excel.Names names, int i)
        {
            // The index goes in the first argument of Item; the remaining two arguments are left
            // missing.
            return (Microsoft.Office.Interop.Excel.Name) InvokeMethod(names, "Item", i, Type.Missing, Type.Missing);
        }

        public string GetValue(Microsoft.Office.Interop.Excel.Name name)
        {
            return (string)InvokeProperty(name, "Value");
        }

        public bool TryGetNameRefersToRange(Microsoft.Office.Interop.Excel.Name name, out Range range, out string failureReason)
        {
            // Empty string, not null, on success; TryGetRange uses null instead.
            failureReason = string.Empty;

            try
            {
                // Uses no retry, so a name whose reference cannot be resolved yields false at
                // once.
                range= (Microsoft.Office.Interop.Excel.Range)InvokePropertyWithoutRetry(name, "RefersToRange");
                return true;
            }
            catch (COMException e)
            {
                var wraps = WrapException(e);
                failureReason = wraps.Message;
                range = null;
                return false;
            }
            catch (System.Reflection.TargetInvocationException exceptionWrap)
            {
                var wraps = WrapException(exceptionWrap);
                failureReason = wraps.Message;
                range = null;
                return false;
            }
        }

        public int GetRow(Range range)
        {
            // The int cast requires the COM result to be boxed as an int.
            return (int)InvokeProperty(range, "Row");
        }

        public int GetColumn(Range range)
        {
            return (int)InvokeProperty(range, "Column");
        }

        public string GetName(Microsoft.Office.Interop.Excel.Name name)
        {
            return (string) InvokeProperty(name, "Name");
        }
    }
}
