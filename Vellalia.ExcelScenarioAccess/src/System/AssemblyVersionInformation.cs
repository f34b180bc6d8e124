/*
 * Collects the assembly's title, product, company, description and version text as internal
 * constants fixed at compile time.
 */
namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.ExcelScenarioAccess";
        internal const string AssemblyProduct = "Vellalia Shared";
        internal const string AssemblyCompany = "Vellalia Hamburg GmbH";
        internal const string AssemblyDescription = "Contains shared components.";
        /// <summary>
        /// Both version strings hold the same four-part value.
        /// </summary>
        internal const string AssemblyVersion = "2.2.6.1";
        internal const string AssemblyFileVersion = "2.2.6.1";
    }
}
