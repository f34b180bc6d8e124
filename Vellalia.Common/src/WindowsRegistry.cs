using System;
using Microsoft.Win32;

namespace Vellalia.Common
{
    /// <summary>Specifies where a value is read from when get is called.</summary>
    public enum ReadScope
    {
        /// <summary>The value is retrieved from the hkey_current_user part of the registry.</summary>
        User = 0,
        /// <summary>The value is retrieved from the hkey_local_machine part of the registry.</summary>
        Machine,
        /// <summary>Reading from the user part is attempted before falling back to the machine part</summary>
        FirstTryUserThenMachine
    };

    /// <summary>Provides access to the registry.</summary>
    public class WindowsRegistry
    {
        /// <summary>
        /// Returns null when the key or the value does not exist; the opened keys are not disposed.
        /// </summary>
        public static object ReadValue(string path, string valuename, ReadScope readScope)
        {
            RegistryKey k;
            switch (readScope)
            {
                case ReadScope.User:
                    k = Registry.CurrentUser.OpenSubKey(path);
                    return (k != null) ? k.GetValue(valuename) : null;
                case ReadScope.Machine:
                    k = Registry.LocalMachine.OpenSubKey(path);
                    return (k != null) ? k.GetValue(valuename) : null;
                case ReadScope.FirstTryUserThenMachine:
                    k = Registry.CurrentUser.OpenSubKey(path);
                    // The machine value is used when the user key is missing or does not contain
                    // the value.
                    if (k == null || k.GetValue(valuename) == null)
                    {
                        k = Registry.LocalMachine.OpenSubKey(path);
                        return (k != null) ? k.GetValue(valuename) : null;
                    }
                    else
                        return k.GetValue(valuename);
                default:
                    throw new ArgumentException(string.Format("Internal error: unknown enum value ({0}.{1})",
                                                              typeof (ReadScope), readScope));
            }
        }

        /// <summary>
        /// Used as a throw-away subkey name to test for write access.
        /// </summary>
        public static Guid TEST_WRITE_GUID = new Guid("{54C7B26D-D44F-42ab-9198-477A31AFB7D8}");

        private WindowsRegistry()
        {
        }

        public static void DeleteCLSID(string guid)
        {
            if (Registry.ClassesRoot.OpenSubKey("CLSID\\" + guid) != null)
                Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\" + guid);
        }

        /// <summary>
        /// Creates and deletes a test subkey under CLSID; any exception counts as no write access.
        /// </summary>
        public static bool CanWriteToClassesRoot()
        {
            string path = "CLSID\\" + TEST_WRITE_GUID;

            try
            {
                Registry.ClassesRoot.CreateSubKey(path);
                Registry.ClassesRoot.DeleteSubKey(path, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
