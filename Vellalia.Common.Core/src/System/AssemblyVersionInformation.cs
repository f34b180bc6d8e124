/*
 * Holds internal string constants for the assembly title, product, company, description, assembly
 * version and file version. They are placed in the System namespace.
 */
namespace System
{
    internal static class AssemblyVersionInformation
    {

        internal const string AssemblyTitle = "Vellalia.Common.Core";
        internal const string AssemblyProduct = "e!Sankey";
        internal const string AssemblyCompany = "Example Systems";
        internal const string AssemblyDescription = "e!Sankey - show the flow";
        internal const string AssemblyVersion = "5.2.3.0";
        internal const string AssemblyFileVersion = "5.2.3.0";
    }
}
