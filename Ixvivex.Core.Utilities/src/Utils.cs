using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Ixvivex.Core.Utilities.Properties;

namespace Ixvivex.Core.Utilities
{
    /// <summary>
    /// General helpers of the platform: type names and ids, app settings, attributes, resources and folders.
    /// </summary>
    public static class Utils
    {
        private const string TranslateIdFormat = "{{translate::{0}}}";

        #region Type names and ids

        /// <summary>
        /// Gets the implementation name of a type, i.e. its full name followed by the simple name of its
        /// assembly (<c>Namespace.Type, Assembly</c>), as <see cref="Type.GetType(string)"/> resolves it.
        /// </summary>
        public static string GetImplementationName(this Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        /// <summary>
        /// Gets the implementation name of <typeparamref name="T"/>.
        /// </summary>
        public static string GetImplementationName<T>()
        {
            return GetImplementationName(typeof(T));
        }

        /// <summary>
        /// Gets the implementation names of a type, of its base types and of its interfaces, the most
        /// specific first. The names are cached per type in <paramref name="cache"/>.
        /// </summary>
        public static string[] GetAllTypeNames(this Type type, IDictionary<Type, string[]> cache)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            string[] names;
            if (cache != null && cache.TryGetValue(type, out names))
                return names;

            var types = new List<Type>();
            for (var current = type; current != null; current = current.BaseType)
                types.Add(current);
            types.AddRange(type.GetInterfaces());

            names = types.Select(GetImplementationName).ToArray();
            if (cache != null)
                cache[type] = names;

            return names;
        }

        /// <summary>
        /// Generates an extension id from a type: its full name with the first letter of each part
        /// in lower case (e.g. <c>ixvivex.core.runtime.internal.andExpression</c>).
        /// </summary>
        public static string GenerateId(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return string.Join(".", type.FullName.Split('.').Select(
                part => part.Length == 0 ? part : char.ToLowerInvariant(part[0]) + part.Substring(1)));
        }

        /// <summary>
        /// Creates an id composed of an id and a key (<c>id:key</c>).
        /// </summary>
        public static string CreateCompositeId(string id, int key)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", id, key);
        }

        /// <summary>
        /// Creates a translation id (<c>{translate::id}</c>) for a vocable id.
        /// </summary>
        public static string CreateTranslateId(string id)
        {
            return string.Format(CultureInfo.InvariantCulture, TranslateIdFormat, id);
        }

        /// <summary>
        /// Gets the type the items have in common: the most derived class that all item types derive from,
        /// or <c>null</c> when there are no (non-null) items.
        /// </summary>
        public static Type GetGreatestCommonType(IEnumerable items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            Type common = null;
            foreach (var item in items)
            {
                if (item == null)
                    continue;

                var type = item.GetInstanceType();
                if (common == null)
                {
                    common = type;
                    continue;
                }

                while (!common.IsAssignableFrom(type))
                    common = common.BaseType ?? typeof(object);
            }

            return common;
        }

        /// <summary>
        /// Gets the default value of a type: <c>null</c> for reference types, the zero value for value types.
        /// </summary>
        public static object GetDefaultValue(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        /// <summary>
        /// Determines whether a value is a number, or a string that reads as a number (in the current or
        /// the invariant culture).
        /// </summary>
        public static bool IsNumeric(object value)
        {
            if (value == null || value is Enum)
                return false;

            var text = value as string;
            if (text != null)
            {
                double number;
                return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number)
                       || double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number);
            }

            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the property descriptors of a type; for an interface also those of the interfaces it
        /// derives from (the first of a name wins).
        /// </summary>
        public static PropertyDescriptor[] GetAllProperties(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            var properties = TypeDescriptor.GetProperties(type).Cast<PropertyDescriptor>().ToList();
            if (type.IsInterface)
            {
                foreach (var intf in type.GetInterfaces())
                {
                    properties.AddRange(TypeDescriptor.GetProperties(intf).Cast<PropertyDescriptor>()
                                            .Where(p => properties.All(q => q.Name != p.Name)));
                }
            }

            return properties.ToArray();
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Gets the first attribute of type <typeparamref name="T"/> (not inherited).
        /// </summary>
        public static bool TryGetCustomAttribute<T>(ICustomAttributeProvider provider, out T attribute)
            where T : Attribute
        {
            return TryGetCustomAttribute(provider, out attribute, false);
        }

        /// <summary>
        /// Gets the first attribute of type <typeparamref name="T"/>.
        /// </summary>
        /// <returns><c>True</c> when such an attribute is defined, otherwise <c>False</c>.</returns>
        public static bool TryGetCustomAttribute<T>(ICustomAttributeProvider provider, out T attribute, bool inherit)
            where T : Attribute
        {
            if (provider == null)
                throw new ArgumentNullException("provider");

            attribute = provider.GetCustomAttributes(typeof(T), inherit).OfType<T>().FirstOrDefault();
            return attribute != null;
        }

        /// <summary>
        /// Gets all attributes of a type.
        /// </summary>
        public static Attribute[] GetCustomAttributes(Type type, bool inherit)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return type.GetCustomAttributes(inherit).OfType<Attribute>().ToArray();
        }

        /// <summary>
        /// Gets the product name (<see cref="AssemblyProductAttribute"/>) of an assembly, or
        /// <paramref name="defaultValue"/> when none is defined.
        /// </summary>
        public static string GetProductNameFromAssemblyAttribute(Assembly assembly, string defaultValue)
        {
            AssemblyProductAttribute product;
            return assembly != null && TryGetCustomAttribute(assembly, out product) && !string.IsNullOrEmpty(product.Product)
                       ? product.Product
                       : defaultValue;
        }

        #endregion

        #region Resources

        /// <summary>
        /// Reads an embedded resource of the assembly of <paramref name="type"/> as a string.
        /// </summary>
        public static string GetResourceAsString(string resourceName, Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return GetResourceAsString(resourceName, type.Assembly);
        }

        /// <summary>
        /// Reads an embedded resource (by its full manifest name) as a string.
        /// </summary>
        /// <exception cref="InvalidOperationException">The resource does not exist.</exception>
        public static string GetResourceAsString(string resourceName, Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");

            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new InvalidOperationException(string.Format(Resources.GetResourceAsStringFailed,
                                                                      resourceName, assembly.GetName().Name));

                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        #endregion

        #region App settings

        /// <summary>
        /// Reads a value from the <c>appSettings</c> of the application configuration file.
        /// </summary>
        /// <returns>The value converted to <typeparamref name="T"/>, or <paramref name="defaultValue"/> when
        /// the key is missing or its value cannot be converted.</returns>
        public static T ReadAppSetting<T>(string key, T defaultValue)
        {
            string value;
            try
            {
                value = ConfigurationManager.AppSettings[key];
            }
            catch (ConfigurationErrorsException)
            {
                return defaultValue;
            }

            if (value == null)
                return defaultValue;

            if (typeof(T) == typeof(string))
                return (T)(object)value;

            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Applies the <c>appSettings</c> value of <paramref name="key"/> to the setting of the same name.
        /// Without such an app setting, <paramref name="defaultValue"/> is applied to a setting that is not
        /// set yet (null or empty).
        /// </summary>
        public static void ReadAppSettings<T>(string key, SettingsBase settings, T defaultValue)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");

            var current = settings[key];
            var hasCurrent = current != null && !(current is string && ((string)current).Length == 0);
            var value = ReadAppSetting(key, hasCurrent ? (T)current : defaultValue);

            if (!Equals(current, value))
                settings[key] = value;
        }

        /// <summary>
        /// Determines whether the code runs inside a unit test runner.
        /// </summary>
        public static bool RunsInTestApplication()
        {
            var testAssemblyPrefixes = new[] {"xunit", "nunit", "Microsoft.VisualStudio.QualityTools", "Microsoft.VisualStudio.TestPlatform", "testhost"};

            return AppDomain.CurrentDomain.GetAssemblies().Any(
                a => testAssemblyPrefixes.Any(p => a.FullName.StartsWith(p, StringComparison.OrdinalIgnoreCase)));
        }

        #endregion

        #region Environment and folders

        /// <summary>
        /// Gets the ids of the current process, application domain and thread, for log messages.
        /// </summary>
        public static string GetProcessAndAppDomainAndThreadIdInfos()
        {
            using (var process = Process.GetCurrentProcess())
            {
                return string.Format(CultureInfo.InvariantCulture, "process {0}, app domain {1} '{2}', thread {3}",
                                     process.Id, AppDomain.CurrentDomain.Id, AppDomain.CurrentDomain.FriendlyName,
                                     Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// Gets the processor architecture the operating system reports (e.g. <c>AMD64</c>, <c>x86</c>).
        /// </summary>
        public static string GetProcessorArchitecture()
        {
            return Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")
                   ?? Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE")
                   ?? "unknown";
        }

        /// <summary>
        /// Gets the user's documents folder.
        /// </summary>
        public static string ApplicationDocumentPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        /// <summary>
        /// Gets a sub folder of the user's documents folder, creating it when missing.
        /// </summary>
        public static string ApplicationDocumentPath(string subDirectory)
        {
            var path = Path.Combine(ApplicationDocumentPath(), subDirectory);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Determines whether a text contains characters invalid in a path or file name.
        /// </summary>
        public static bool ContainsInvalidPathCharacter(string text, out string illegalCharacter)
        {
            var invalid = Path.GetInvalidFileNameChars().Union(Path.GetInvalidPathChars()).ToArray();
            var index = text.IndexOfAny(invalid);

            illegalCharacter = index < 0 ? null : text[index].ToString();
            return index >= 0;
        }

        /// <summary>
        /// Deletes all files and sub folders of a folder, reporting the progress to the console.
        /// </summary>
        /// <returns><c>True</c> when the folder has been cleaned (or does not exist), otherwise <c>False</c>.</returns>
        public static bool CleanFolder(string path)
        {
            Console.WriteLine(Resources.CleanFolder, path);

            if (!Directory.Exists(path))
            {
                Console.WriteLine(Resources.CleanFolderDirectoryDoesNotExist, path);
                return true;
            }

            try
            {
                var directory = new DirectoryInfo(path);
                foreach (var file in directory.GetFiles())
                    file.Delete();
                foreach (var subDirectory in directory.GetDirectories())
                    subDirectory.Delete(true);
            }
            catch (Exception e)
            {
                Console.WriteLine(Resources.CleanFolderFailed, path, e.Message);
                return false;
            }

            Console.WriteLine(Resources.CleanFolderSuccessfull, path);
            return true;
        }

        #endregion
    }
}
