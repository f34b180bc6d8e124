/*
 * Assembly metadata strings held as internal constants in a static class. Because they are consts,
 * their values are copied into every place that uses them at compile time.
 */
namespace System
{
    static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.eSankey.Plugin.Contract";
        internal const string AssemblyProduct = "e!Sankey Plugin Contract";
        internal const string AssemblyCompany = "vellalia Hamburg GmbH, Germany";
        internal const string AssemblyDescription = "e!Sankey - show the flow";
        internal const string AssemblyVersion = "0.0.0.0";
        internal const string AssemblyFileVersion = "0.0.0.0";
    }
}
