/*
 * Assembly metadata kept as compile-time string constants; the version and file version share one
 * four-part value, and the description is left empty.
 */
using System.Reflection;

namespace System
{
  internal static class AssemblyVersionInformation
  {
    internal const string AssemblyTitle = "Vellalia.Core.Logging.log4net";
    internal const string AssemblyProduct = "Vellalia.Shared.Core";
    internal const string AssemblyCompany = "vellalia Hamburg";
    internal const string AssemblyDescription = "";
    internal const string AssemblyCopyright = "© Northwind Software";
    internal const string AssemblyVersion = "2.2.1.0";
    internal const string AssemblyFileVersion = "2.2.1.0";
  }
}
