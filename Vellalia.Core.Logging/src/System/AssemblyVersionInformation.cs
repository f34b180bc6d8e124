using System.Reflection;

[assembly: AssemblyTitle("Vellalia.Core.Logging")]
[assembly: AssemblyDescription("")]

namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.Core.Logging";
        internal const string AssemblyProduct = "Vellalia.Shared.Core";
        internal const string AssemblyCompany = "Example Company";
        internal const string AssemblyDescription = "";
        internal const string AssemblyCopyright = "© Example Vendor";
        /// <summary>
        /// The assembly version and file version hold the same value.
        /// </summary>
        internal const string AssemblyVersion = "2.2.1.0";
        internal const string AssemblyFileVersion = "2.2.1.0";
    }
}
