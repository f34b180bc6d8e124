/*
 * Holds the assembly's title, product, company, description and version numbers as compile-time
 * string constants in the System namespace.
 */
namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.Common.Windows";

        internal const string AssemblyProduct = "e!Sankey";
        internal const string AssemblyCompany = "mileLio-systems";
        internal const string AssemblyDescription = "e!Sankey - show the flow";

        internal const string AssemblyVersion = "5.2.3.0";
        internal const string AssemblyFileVersion = "5.2.3.0";
    }
}
