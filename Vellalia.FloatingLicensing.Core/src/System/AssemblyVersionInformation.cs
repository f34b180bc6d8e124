/*
 * Collects the assembly title, product, company, description and version strings as constants;
 * defining CODE_ANALYSIS keeps SuppressMessage attributes, which are conditional on that symbol,
 * in the built assembly.
 */
#define CODE_ANALYSIS

using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace System {
    internal static class AssemblyVersionInformation {

        internal const string AssemblyTitle = "Vellalia.FloatingLicensing.Core";
        internal const string AssemblyProduct = "VellaliaFloatingLicenseService";
        internal const string AssemblyCompany = "Vellalia Hamburg GmbH";
        internal const string AssemblyDescription = "Contains the VellaliaFloatingLicenseService";

        internal const string AssemblyVersion = "1.2.3.3";
        internal const string AssemblyFileVersion = "1.2.3.3";
    }
}
