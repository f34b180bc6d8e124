/*
 * Keeps the assembly's descriptive metadata and version numbers as internal string constants,
 * usable only inside this assembly.
 */
namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.Core";
        internal const string AssemblyProduct = "Vellalia Shared";
        internal const string AssemblyCompany = "Contoso Ltd.";
        internal const string AssemblyDescription = "Contains shared components.";
        /// <summary>
        /// Const strings are copied into the code that uses them when it is compiled.
        /// </summary>
        internal const string AssemblyVersion = "1.1.1.2";
        internal const string AssemblyFileVersion = "1.1.1.2";
    }
}
