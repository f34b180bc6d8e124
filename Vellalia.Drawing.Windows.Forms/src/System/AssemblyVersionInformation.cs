/*
 * Gathers the assembly title, product, company, description and version strings as internal
 * constants; declaring the class in the System namespace makes it visible without a using
 * directive.
 */
namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.Drawing.Windows.Forms";
        internal const string AssemblyProduct = "e!Sankey";
        internal const string AssemblyCompany = "mileLio-systems";
        internal const string AssemblyDescription = "e!Sankey - show the flow";

        internal const string AssemblyVersion = "5.2.3.0";
        internal const string AssemblyFileVersion = "5.2.3.0";
    }
}
