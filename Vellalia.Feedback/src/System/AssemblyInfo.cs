using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/*
   In SDK-style projects such as this one, several assembly attributes that were historically
   defined in this file are now automatically added during build and populated with
   values defined in project properties. For details of which attributes are included
   and how to customise this process see: https://docs.microsoft.com/en-us/dotnet/core/project-sdk/msbuild-props#generateassemblyinfo
*/

// Setting ComVisible to false makes the types in this assembly not visible
// to COM components.  If you need to access a type in this assembly from
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

namespace System
{
    internal static class AssemblyVersionInformation
    {
        internal const string AssemblyTitle = "Vellalia.Feedback";
        internal const string AssemblyProduct = "Vellalia Shared";
        internal const string AssemblyCompany = "Vellalia Hamburg GmbH";
        internal const string AssemblyDescription = "Contains shared components.";
        internal const string AssemblyVersion = "1.1.1.2";
        internal const string AssemblyFileVersion = "1.1.1.2";
    }
}

namespace Vellalia.Feedback.Properties
{
    // This type has to be declared dynamically because the string is passed to other attributes and 
    // a const string is required.
    static class AssemblyInfoPublicKey
    {
            public const string Global = ", PublicKey=0024000004800000940000000602000000240000525341310004000001000100db3d8e21ad7bb48697e24d077b8e343e8bd13aa346d5f3a0323e06d97b40a48d9bb156078ee94f0ceee499c23ae0ca13046bea9363edbf0bcd154696c668ae0034b42bcef7fc1e0cb2df667c6555801aec0afddac896016bd47a52bfaddd2b072a17cc25dae2d8d81d806641d033e88e7093d7831f144243857fa27a1da5d3c8";
    }
}
