// ReSharper disable once CheckNamespace
namespace System
{
    /// <summary>
    /// Const values, so each one is copied into any code that references it when that code is
    /// compiled.
    /// </summary>
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.Core.DomainModel";
        internal const string AssemblyProduct = "Vellalia Shared";
        internal const string AssemblyCompany = "Vellalia Hamburg GmbH";
        internal const string AssemblyDescription = "Contains shared components.";

        /// <summary>
        /// The assembly version and the file version are separate constants, so changing one does
        /// not change the other.
        /// </summary>
        internal const string AssemblyVersion = "1.1.1.2";
        internal const string AssemblyFileVersion = "1.1.1.2";
    }
}
