using System.Reflection;

[assembly: AssemblyCompany("vellalia Hamburg")]
[assembly: AssemblyProduct("FileHandling")]
[assembly: AssemblyTitle("Vellalia.Shared.FileHandling.UI.WinForms")]
[assembly: AssemblyDescription("File Handling for Cloud Storages")]
[assembly: AssemblyCopyright("© mileLio-systems gmbh")]
[assembly: AssemblyVersion("0.3.13.0")]
[assembly: AssemblyFileVersion("0.3.13.0")]
