/*
 * Collects assembly metadata as compile-time constants; declaring them in the System namespace
 * lets any file reach them without a using directive.
 */
namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.LiveLinks.Windows";

        internal const string AssemblyProduct = "e!Sankey";

        /// <summary>
        /// Carries the same value as the file version below.
        /// </summary>
        internal const string AssemblyVersion = "5.2.3.0";

        internal const string AssemblyFileVersion = "5.2.3.0";

        internal const string AssemblyCompany = "mileLio-systems";

        internal const string AssemblyDescription = "e!Sankey - show the flow";
    }
}
