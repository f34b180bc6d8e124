using System.Reflection;

[assembly: AssemblyTitle("Vellalia Workbench")]
[assembly: AssemblyProduct("Vellalia Workbench")]
[assembly: AssemblyCompany("Vellalia Hamburg GmbH")]
[assembly: AssemblyCopyright("Copyright © Vellalia Hamburg GmbH")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
