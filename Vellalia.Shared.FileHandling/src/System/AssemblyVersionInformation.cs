using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Vellalia.Shared.FileHandling.Properties;

[assembly: InternalsVisibleTo("UnitTests" + AssemblyInfoPublicKey.Global)]
[assembly: InternalsVisibleTo("AS.Shared.Wpf.Storages.Sample" + AssemblyInfoPublicKey.Global)]



// Allgemeine Informationen über eine Assembly werden über die folgenden
// Attribute gesteuert. Ändern Sie diese Attributwerte, um die Informationen zu ändern,
// die einer Assembly zugeordnet sind.
namespace System {
	internal static class AssemblyVersionInformation {

		internal const string AssemblyTitle = "Vellalia.Shared.FileHandling";
		internal const string AssemblyProduct = "FileHandling";
		internal const string AssemblyCompany = "vellalia Hamburg";
		internal const string AssemblyDescription = "File Handling for Cloud Storages";
		internal const string AssemblyCopyright = "© mileLio-systems gmbh";

		internal const string AssemblyVersion = "0.3.13.0";
		internal const string AssemblyFileVersion = "0.3.13.0";
	}
}
