// The following section is common across all "AssemblyVersionInformation.cs" files, and versions the assemblies. Edit with care!
namespace System
{
    /// <summary>
    /// Placed in the System namespace so that these constants can be used without a using
    /// directive.
    /// </summary>
    static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.eSankey.Calculation";
        internal const string AssemblyProduct = "e!Sankey Calc";
        internal const string AssemblyCompany = "mileLio-systems";
        internal const string AssemblyDescription = "Contains e!Sankey calculation plugin";
        /// <summary>
        /// The assembly version and the file version hold the same value.
        /// </summary>
        internal const string AssemblyVersion = "1.4.3.33";
        internal const string AssemblyFileVersion = "1.4.3.33";
    }
}
