/*
 * Reads and writes application settings in the Windows registry under a producer key followed by
 * an application name. Path helpers build the key text, the generic ReadRegistryValue and
 * WriteRegistryValue do the registry work, and typed and Application-level wrappers fill in the
 * Options subkey and the machine hive by default. Reads fall back to the caller's default on any
 * failure; writes create the key when allowed and rethrow only access errors. AppName is shared
 * static state that every application key depends on.
 */
using System;
using System.IO;
using System.Security;
using Microsoft.Win32;

namespace Vellalia.Common.Windows
{
    public class RegistryHelper
    {
        private static string m_AppName;

        public static string AppName
        {
            get
            {
                // Null or empty triggers derivation, so assigning an empty string makes the next
                // read derive the name again.
                if (string.IsNullOrEmpty(m_AppName))
                {
                    // Derives the name from the executable path in the first command-line
                    // argument, keeping only the file name and passing it through ChangeExtension
                    // with an empty extension.
                    m_AppName = Path.ChangeExtension(Path.GetFileName(System.Environment.GetCommandLineArgs()[0]), "");
                }
                return m_AppName;
            }
            set
            {
                m_AppName = value;
            }
        }

        public static string GetUserSoftwareKey()
        {

            return @"Software\\Vellalia\\";

        }

        public static string GetMachineSoftwareKey()
        {

            return @"Software\\Vellalia\\";

        }

        /// <summary>
        /// Returns the registry key used store global settings.
        /// </summary>
        public static string GetProducerRegistryKey(bool UserLocal)
        {
            // UserLocal true selects the user key text and false the machine key text; both
            // helpers return the same string.
            if (!UserLocal)
            {
                return GetMachineSoftwareKey();
            }
            else
            {
                return GetUserSoftwareKey();
            }
        }

        public static string GetApplicationRegistryKey(bool UserLocal)
        {
            // The application key is the producer key with AppName appended directly, with no
            // separator added here.
            return GetProducerRegistryKey(UserLocal) + AppName;

        }

        public static void ReadRegistryValue(string Key, string ValueName, object DefaultValue, bool UserLocal, bool CanCreate, out object Value)
        {
            // Starting with the default means every failure path, including a missing key, leaves
            // Value as DefaultValue.
            Value = DefaultValue;

            RegistryKey registryKey = null;
            try
            {
                if (!UserLocal)
                {
                    registryKey = Registry.LocalMachine;
                }
                else
                {
                    registryKey = Registry.CurrentUser;
                }
                // The subkey is opened read-only; a null result means the key does not exist and
                // the default stays.
                RegistryKey OptionsKey = registryKey.OpenSubKey(Key, false);
                if (OptionsKey != null)
                {
                    Value = OptionsKey.GetValue(ValueName, DefaultValue);
                }
            }
            catch
            {
                // Any exception, such as denied access, is swallowed so reads never fail; the
                // caller sees the default.
                ;
            }


        }

        public static int ReadRegistryIntValue(string ValueName, int DefaultValue, string Key, bool UserLocal)
        {
            object Value;
            ReadRegistryValue(Key, ValueName, DefaultValue, UserLocal, false, out Value);
            // Conversion runs outside the guarded read, so a stored value that Convert.ToInt32
            // cannot parse, such as a non-numeric string, raises its exception to the caller.
            return Convert.ToInt32(Value);
        }

        public static bool ReadRegistryBoolValue(string ValueName, bool DefaultValue, string Key, bool UserLocal)
        {
            object Value;
            ReadRegistryValue(Key, ValueName, DefaultValue, UserLocal, false, out Value);
            return Convert.ToBoolean(Value);
        }


        public static string ReadRegistryStrValue(string ValueName, String DefaultValue, string Key, bool UserLocal)
        {
            object Value;
            ReadRegistryValue(Key, ValueName, DefaultValue, UserLocal, false, out Value);
            return Convert.ToString(Value);


        }


        public static void WriteRegistryValue(string Key, string ValueName, bool UserLocal, bool CanCreate, object Value)
        {
            try
            {
                RegistryKey OptionsKey;
                if (!UserLocal)
                {
                    OptionsKey = Registry.LocalMachine;
                }
                else
                {
                    OptionsKey = Registry.CurrentUser;
                }

                RegistryKey Key2 = OptionsKey.OpenSubKey(Key, true);
                // The key is created only when it is missing and CanCreate is true; otherwise a
                // missing key means the value is silently not written.
                if (Key2 == null & CanCreate)
                {
                    Key2 = OptionsKey.CreateSubKey(Key);
                }
                if (Key2 != null)
                {
                    Key2.SetValue(ValueName, Value);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Permission failures are rethrown so callers learn the write was refused, while
                // every other exception below is swallowed.
                throw;
            }
            catch (SecurityException)
            {
                throw;
            }
            catch
            {
                ;
            }
        }

        public static bool ExistsApplicationOption(string ValueName, bool UserLocal, string Subkey)
        {
            RegistryKey Key;
            if (!UserLocal)
            {
                Key = Registry.LocalMachine.OpenSubKey(GetApplicationRegistryKey(UserLocal) + "\\\\" + Subkey);
            }
            else
            {
                Key = Registry.CurrentUser.OpenSubKey(GetApplicationRegistryKey(UserLocal) + "\\\\" + Subkey);
            }
            // True only when both the key and the named value exist.
            return (Key != null) && (Key.GetValue(ValueName) != null);
        }

        public static int ReadApplicationOptionInt(string ValueName, int DefaultValue, bool UserLocal, string Subkey)
        {
            // Example: with UserLocal false and Subkey "Options", the key is the machine software
            // key, then AppName, then a backslash and "Options", read from HKEY_LOCAL_MACHINE.
            return ReadRegistryIntValue(ValueName, DefaultValue, GetApplicationRegistryKey(UserLocal) + "\\" + Subkey, UserLocal);

        }

        public static bool ReadApplicationOptionBool(string ValueName, bool DefaultValue, bool UserLocal, string Subkey)
        {
            return ReadRegistryBoolValue(ValueName, DefaultValue, GetApplicationRegistryKey(UserLocal) + "\\" + Subkey, UserLocal);
        }

        public static string ReadApplicationOptionStr(string ValueName, string DefaultValue, bool UserLocal, string Subkey)
        {
            return ReadRegistryStrValue(ValueName, DefaultValue, GetApplicationRegistryKey(UserLocal) + "\\" + Subkey, UserLocal);
        }

        public static int ReadApplicationOptionInt(string ValueName, int DefaultValue)
        {
            // The short overloads fix UserLocal to false and the subkey to "Options", so they read
            // from the local machine hive.
            return ReadApplicationOptionInt(ValueName, DefaultValue, false, "Options");
        }

        public static bool ReadApplicationOptionBool(string ValueName, bool DefaultValue)
        {
            return ReadApplicationOptionBool(ValueName, DefaultValue, false, "Options");
        }

        public static string ReadApplicationOptionStr(string ValueName, string DefaultValue)
        {
            return ReadApplicationOptionStr(ValueName, DefaultValue, false, "Options");
        }

        public static void WriteApplicationRegistry(string SubKey, string ValueName, bool UserLocal, bool CanCreate, object Value)
        {
            WriteRegistryValue(GetApplicationRegistryKey(UserLocal) + "\\" + SubKey, ValueName, UserLocal, CanCreate, Value);
        }

        public static void WriteApplicationOption(object Value, string ValueName, bool UserLocal, string Subkey)
        {
            WriteApplicationRegistry(Subkey, ValueName, UserLocal, true, Value);
        }

        public static void WriteApplicationOption(object Value, string ValueName)
        {
            // Like the short read overloads, this writes to the machine hive under the Options
            // subkey, creating it if needed.
            WriteApplicationOption(Value, ValueName, false, "Options");
        }


        public static string OptionValueSourceToString(OptionValueSourceTypes vs)
        {
            string Result;
            switch (vs)
            {
                case OptionValueSourceTypes.Unspecified:
                    Result = "unspecified";
                    break;
                case OptionValueSourceTypes.Machine:
                    Result = "machine specific";
                    break;
                case OptionValueSourceTypes.User:
                    Result = "user specific";
                    break;
                case OptionValueSourceTypes.Default:
                    Result = "default value";
                    break;
                // Any value outside the four named members maps to "<unknown>".
                default:
                    Result = "<unknown>";
                    break;
            }
            return Result;
        }

    }

    public enum OptionValueSourceTypes
    {
        Unspecified,
        Machine,
        User,
        Default
    }
}
