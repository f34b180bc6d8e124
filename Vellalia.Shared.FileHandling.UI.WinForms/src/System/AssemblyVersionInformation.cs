namespace System
{
    /// <summary>
    /// Mirrors the assembly attributes as constants; keep both in step when the version changes.
    /// </summary>
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.Shared.FileHandling.UI.WinForms";
        internal const string AssemblyProduct = "FileHandling";
        internal const string AssemblyCompany = "vellalia Hamburg";
        internal const string AssemblyDescription = "File Handling for Cloud Storages";
        internal const string AssemblyCopyright = "© mileLio-systems gmbh";
        internal const string AssemblyVersion = "0.3.13.0";
        internal const string AssemblyFileVersion = "0.3.13.0";
    }
}
