/*
 * Groups constant assembly metadata strings under the System namespace, so code in this assembly
 * can use them without an extra using directive.
 */
namespace System
{
    /// <summary>
    /// Internal, so these constants are visible only inside this assembly.
    /// </summary>
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.GraphModel.Core";
        internal const string AssemblyProduct = "e!Sankey";
        internal const string AssemblyCompany = "mileLio-systems";
        internal const string AssemblyDescription = "e!Sankey - show the flow";
        internal const string AssemblyVersion = "5.2.3.0";
        internal const string AssemblyFileVersion = "5.2.3.0";
    }
}
