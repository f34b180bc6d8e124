// ReSharper disable once CheckNamespace
namespace System
{
  /// <summary>
  /// Constants for assembly-level attributes. The class sits in namespace System, so files that use
  /// System can name it without qualification, and with no modifier it is internal.
  /// </summary>
  static class AssemblyVersionInformation
  {
    internal const string AssemblyTitle = "Vellalia.eSankey.Calculation.UI";
    internal const string AssemblyProduct = "e!Sankey Calc";
    internal const string AssemblyCompany = "mileLio-systems";
    internal const string AssemblyDescription = "Contains e!Sankey calculation plugin";
    internal const string AssemblyVersion = "1.4.3.33";
    internal const string AssemblyFileVersion = "1.4.3.33";
  }
}
