/*
 * Static registry utilities: ReadValue looks up a value under the current-user hive, the
 * local-machine hive, or the user hive with a machine fallback, and two methods work on CLSID keys
 * under HKEY_CLASSES_ROOT. CanWriteToClassesRoot probes write access by creating and deleting a
 * key named from TEST_WRITE_GUID.
 */
using System;
using Microsoft.Win32;

namespace Vellalia.Common.Windows
{
    /// <summary>
    /// Provides Windows Registry manipulation methods.
    /// </summary>
    public class WindowsRegistry
    {
        /// <summary>
        /// Its string form names the CLSID subkey that CanWriteToClassesRoot creates and removes;
        /// being public and static, changing it changes the probe key.
        /// </summary>
        public static System.Guid TEST_WRITE_GUID = new System.Guid("{54C7B26D-D44F-42ab-9198-477A31AFB7D8}");

        public static object ReadValue(string path, string valuename, ReadScope readScope)
        {
            switch (readScope)
            {
                case ReadScope.User:
                    {
                        RegistryKey registry = Registry.CurrentUser.OpenSubKey(path);
                        // A missing key gives null, as does a missing value under an existing key.
                        return (registry != null) ? registry.GetValue(valuename) : null;
                    }

                case ReadScope.Machine:
                    {
                        RegistryKey registry = Registry.LocalMachine.OpenSubKey(path);
                        return (registry != null) ? registry.GetValue(valuename) : null;
                    }

                case ReadScope.FirstTryUserThenMachine:
                    {
                        RegistryKey registry;
                        registry = Registry.CurrentUser.OpenSubKey(path);
                        // Falls back to the machine hive when the user key is missing or lacks the
                        // value, so a user value takes precedence whenever present.
                        if ((registry == null) || (registry.GetValue(valuename) == null))
                        {
                            registry = Registry.LocalMachine.OpenSubKey(path);
                            return (registry != null) ? registry.GetValue(valuename) : null;
                        }
                        else
                            return registry.GetValue(valuename);
                    }
            }
            // Reached only for values outside the three ReadScope members, since each case
            // returns.
            throw new ArgumentException(String.Format("Internal error: unknown enum value ({0}.{1})", typeof (ReadScope), readScope));
        }

        private WindowsRegistry()
        {
        } // no instancing

        /// <summary>
        /// Removes specified CLSID from the Windows registry.
        /// </summary>
        /// <param name="guid">CLSID to remove.</param>
        public static void DeleteCLSID(string guid)
        {
            // Check if CLSID-key exists
            if (null != Registry.ClassesRoot.OpenSubKey("CLSID\\" + guid))
            {
                // Delete CLISD-key to specified subkeys
                Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\" + guid);
            }
        }

        public static bool CanWriteToClassesRoot()
        {
            String model = "CLSID\\" + TEST_WRITE_GUID.ToString();

            try
            {
                // see if we have the rights to write to the system
                Registry.ClassesRoot.CreateSubKey(model);
                // Deleting right after creating leaves the registry unchanged on success.
                Registry.ClassesRoot.DeleteSubKey(model);
                return true;
            }
            catch (Exception )
            {
                // Any exception from create or delete, including access denial, is reported as
                // false.
                return false;
            }
        }
    }

    public enum ReadScope
    {
        User,
        Machine,
        FirstTryUserThenMachine
    }
}
