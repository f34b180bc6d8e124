using System;
using System.ComponentModel;
using System.IO; 
using System.Security;
using Microsoft.Win32;

namespace Vellalia.Common 
{
	/// <summary>
	/// Helper class that contains registry methods
	/// </summary>
	public class RegistryHelper
	{
		private static string m_AppName;

		/// <summary>
		/// Gets the application's name stripping it from the executable file name
		/// </summary>
		public static string AppName
		{
            get
            {
				if (String.IsNullOrEmpty(m_AppName))
				{
					// The name is taken from argv[0] with the extension removed. ChangeExtension
					// with "" leaves a trailing dot, for example "app.exe" becomes "app.", and
					// that dot ends up in the registry path.
					m_AppName = Path.ChangeExtension(Path.GetFileName(System.Environment.GetCommandLineArgs()[0]),"");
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
			// In a verbatim string @"\\" is two backslashes, so the path contains a doubled
			// separator, "Software\\Vellalia\\".
			return @"Software" + @"\\" + @"Vellalia" + @"\\";
		}

		//Devuelve la ruta a la clave de Registro con la información de la empresa.
		// En este caso coincide con la ManagementConsoleSoftwareKey
		public static string GetMachineSoftwareKey()
		{
			return @"Software" + @"\\" + @"Vellalia" + @"\\";
		}

		//Devuelve la ruta a la clave de Registro especificada.
		//Si la variable es verdadera, la devuelve del usuario local y si no, de la máquina.
		public static string GetProducerRegistryKey(bool UserLocal)
		{
			if ( ! UserLocal )
			{
				return GetMachineSoftwareKey();
			}
			else
			{
				return GetUserSoftwareKey();
			}
		}

		//Devuelve la ruta a la clave de Registro especificada de la aplicación.
		//Si la variable es verdadera, la devuelve del usuario local y si no, de la máquina.
		public static string GetApplicationRegistryKey(bool UserLocal)
		{
			// The result is the producer key plus the application name. Callers add "\" and a
			// subkey to it.
			return GetProducerRegistryKey(UserLocal) + AppName;
		}

		//Lee un valor de la Clave de Registro que se pide en el parámetro.
		//Si no existe el valor, le asigna el valor por defecto.
		//Si no existe la ruta de registro en la que buscar, lo devuelve vacío.
		public static void ReadRegistryValue(string Key, string ValueName, object DefaultValue, bool UserLocal, bool CanCreate, out object Value)
		{
			// The default value is assigned first, so a missing key, a missing value, or any
			// exception all leave the default in place.
			Value = DefaultValue;

			RegistryKey OptionsRegistry = null;
			try
			{
				if (! UserLocal)
				{
					OptionsRegistry = Microsoft.Win32.Registry.LocalMachine;
				}
				else
				{
					OptionsRegistry = Microsoft.Win32.Registry.CurrentUser;
				}

				// The key is opened read-only and is not disposed here.
				RegistryKey KeyHandler = OptionsRegistry.OpenSubKey(Key, false);
				if ( KeyHandler != null )
				{
					// If the default value is null and the value name is missing, null is
					// returned.
					Value = KeyHandler.GetValue(ValueName, DefaultValue);
				}
			}
			catch
			{
				//Do nothing.
			}
		}

		//Lee un valor de la Clave de Registro que se pide en el parámetro.
		//Si no existe el valor, le asigna el valor por defecto.
		//Si no existe la ruta de registro en la que buscar, lo devuelve vacío.
		//Tratamiento de Enteros
		public static int ReadRegistryIntValue(string ValueName, int DefaultValue, string Key, bool UserLocal)
		{
			object retValue;
			ReadRegistryValue(Key, ValueName, DefaultValue, UserLocal, false, out retValue);
			// If the stored value is not numeric, for example a string like "abc", Convert throws.
			// The catch above does not cover this call.
			return Convert.ToInt32(retValue);
		}

		//Lee un valor de la Clave de Registro que se pide en el parámetro.
		//Si no existe el valor, le asigna el valor por defecto.
		//Si no existe la ruta de registro en la que buscar, lo devuelve vacío.
		//Tratamiento de Booleanos
		public static bool ReadRegistryBoolValue(string ValueName, bool DefaultValue, string Key, bool UserLocal)
		{
			object retValue;
			ReadRegistryValue(Key, ValueName, DefaultValue, UserLocal, false, out retValue);
			// A REG_DWORD arrives as an int, so Convert maps 0 to false and anything else to true.
			// A string must read "True" or "False".
			return Convert.ToBoolean(retValue);
		}

		//Lee un valor de la Clave de Registro que se pide en el parámetro.
		//Si no existe el valor, le asigna el valor por defecto.
		//Si no existe la ruta de registro en la que buscar, lo devuelve vacío.
		//Tratamiento de Cadenas
		public static string ReadRegistryStrValue(string ValueName, string DefaultValue, string Key, bool UserLocal)
		{
			object retValue;
			ReadRegistryValue(Key, ValueName, DefaultValue, UserLocal, false, out retValue);
			// A null result becomes an empty string.
			return Convert.ToString(retValue);
		}

		//Escribe un valor de la Clave de Registro que se pide en el parámetro.
		//Si no lo encuentra, lo guarda con el tipo que tenga el valor.
		public static void WriteRegistryValue(string Key, string ValueName, bool UserLocal, bool CanCreate, object Value)
		{
			try
			{
				RegistryKey OptionsRegistry;
				if (! UserLocal)
				{
					OptionsRegistry = Microsoft.Win32.Registry.LocalMachine;
				}
				else
				{
					OptionsRegistry = Microsoft.Win32.Registry.CurrentUser;
				}

				RegistryKey KeyHandler = OptionsRegistry.OpenSubKey(Key, true);
				// The non-short-circuit '&' is harmless here because both operands are plain
				// bools.
				if ((KeyHandler == null) & (CanCreate))
				{
					// CreateSubKey creates any missing intermediate keys. Writing under
					// LocalMachine usually needs elevated rights; access failures reach the
					// caller and other failures are silently ignored.
					KeyHandler = OptionsRegistry.CreateSubKey(Key);
				}

				if (KeyHandler != null)
				{
					// The registry type follows the CLR type: int becomes DWORD, while bool is
					// stored as a string ("True"/"False").
					KeyHandler.SetValue(ValueName, Value);
				}
			}
			catch (UnauthorizedAccessException)
			{
				throw;
			}
			catch (SecurityException)
			{
				throw;
			}
			catch
			{
				//Do nothing.
			}
		}

		//Indica si existe un valor con un nombre en unas opciones de aplicacion.
		public static bool ExistsApplicationOption(string ValueName, bool UserLocal, string Subkey)
		{
			RegistryKey tmpRegKey;
			if (! UserLocal )
			{
				// This path joins with @"\\" while the read and write helpers join with @"\". The
				// registry treats the two paths as the same key.
				tmpRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(GetApplicationRegistryKey(UserLocal) + @"\\" + Subkey);
			}
			else 
			{
				tmpRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetApplicationRegistryKey(UserLocal) + @"\\" + Subkey);
			}

			if (tmpRegKey != null) 
			{
				return (tmpRegKey.GetValue(ValueName) != null); 
			}
			else 
			{
				return false;
			}

		}

		//Carga un entero de las opciones de aplicación.
		public static int ReadApplicationOptionInt(string ValueName, int DefaultValue, bool UserLocal, string Subkey)
		{
			return ReadRegistryIntValue(ValueName, DefaultValue, GetApplicationRegistryKey(UserLocal) + @"\" + Subkey, UserLocal);
		}

		//Carga un booleano de las opciones de aplicación.
		public static bool ReadApplicationOptionBool(string ValueName, bool DefaultValue, bool UserLocal, string Subkey)
		{
			return ReadRegistryBoolValue(ValueName, DefaultValue, GetApplicationRegistryKey(UserLocal) + @"\" + Subkey, UserLocal);
		}
		
		//Carga una cadena de las opciones de aplicación.
		public static string ReadApplicationOptionStr(string ValueName, string DefaultValue, bool UserLocal, string Subkey)
		{
			return ReadRegistryStrValue(ValueName, DefaultValue, GetApplicationRegistryKey(UserLocal) + @"\" + Subkey, UserLocal);
		}

		//Carga un entero de las opciones de aplicación.
		public static int ReadApplicationOptionInt(string ValueName, int DefaultValue)
		{
			// The short overloads always read the machine hive, LocalMachine, under the "Options"
			// subkey.
			return ReadApplicationOptionInt(ValueName, DefaultValue, false, "Options");
		}
		
		//Carga un booleano de las opciones de aplicación.
		public static bool ReadApplicationOptionBool(string ValueName, bool DefaultValue)
		{
			return ReadApplicationOptionBool(ValueName, DefaultValue, false, "Options");
		}

		//Carga una cadena de las opciones de aplicación.
		public static string ReadApplicationOptionStr(string ValueName, string DefaultValue)
		{
			return ReadApplicationOptionStr(ValueName, DefaultValue, false, "Options");
		}
		
		//Comprueba que el registro exista. Si no, lo crea.
		//Guarda el valor con el tipo de datos que tenga ese valor.
		public static void WriteApplicationRegistry(string SubKey, string ValueName, bool UserLocal, bool CanCreate, object Value)
		{
			WriteRegistryValue(GetApplicationRegistryKey(UserLocal) + @"\" + SubKey, ValueName, UserLocal, CanCreate, Value);
		}
		
		//Guarda en el registro de las opciones de usuario de la aplicación.
		public static void WriteApplicationOption(object Value, string ValueName, bool UserLocal, string Subkey)
		{
			WriteApplicationRegistry(Subkey, ValueName, UserLocal, true, Value);
		}

		//Guarda en el registro de las opciones de usuario de la aplicación.
		public static void WriteApplicationOption(object Value, string ValueName)
		{
			// The short overload writes to LocalMachine, matching the short reads, so options are
			// machine-wide.
			WriteApplicationOption(Value, ValueName, false, "Options");
		}

		public static string OptionValueSourceToString(OptionValueSourceTypes vs)
		{
			string vsString;
			switch (vs)
			{
				case OptionValueSourceTypes.Unspecified:
					vsString = "unspecified";
					break;
				case OptionValueSourceTypes.Machine:
					vsString = "machine specific";
					break;
				case OptionValueSourceTypes.User:
					vsString = "user specific";
					break;
				case OptionValueSourceTypes.Default:
					vsString = "default value";
					break;
				default:
					vsString = "<unknown>";
					break;
			}
			return vsString;
		}
	}
}
