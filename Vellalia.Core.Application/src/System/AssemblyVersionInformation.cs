/*
 * Holds this assembly's descriptive metadata as internal compile-time string constants, so they
 * can serve wherever a constant value is required, such as attribute arguments.
 */
namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.Core.Application";
        internal const string AssemblyProduct = "Vellalia Shared";
        internal const string AssemblyCompany = "Example Software Ltd";
        internal const string AssemblyDescription = "Contains shared components.";
        /// <summary>
        /// Assembly version and file version are identical here, so they must be edited together to
        /// stay equal.
        /// </summary>
        internal const string AssemblyVersion = "1.1.1.2";
        internal const string AssemblyFileVersion = "1.1.1.2";
    }
}
