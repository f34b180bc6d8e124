/*
 * Assembly title, product, company, description and version strings kept as internal constants in
 * the System namespace, so they can be used without a using directive.
 */
namespace System
{
  internal static class AssemblyVersionInformation
  {
    internal const string AssemblyTitle = "Vellalia.LiveLinks.Core";
    internal const string AssemblyProduct = "e!Sankey";
    internal const string AssemblyCompany = "Northwind Software";
    internal const string AssemblyDescription = "e!Sankey - show the flow";
    internal const string AssemblyVersion = "5.2.3.0";
    internal const string AssemblyFileVersion = "5.2.3.0";
  }
}
