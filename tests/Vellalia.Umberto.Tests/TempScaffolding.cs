// TEMPORARY (to be deleted before hand-over): stands in for what 045 lacks, so that 040 joins the new project commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ixvivex.Core.Runtime;

namespace Vellalia.Umberto.Tests
{
    [Service(typeof(IAssemblyLoaderService), typeof(TempAssemblyLoaderService), "vellalia.umberto.tests.temp.assemblyLoaderService", TestBundle.Id)]
    public class TempAssemblyLoaderService : Service, IAssemblyLoaderService
    {
        public bool TryGetLoadedAssembly(string assemblyName, out Assembly assembly)
        {
            assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
            return assembly != null;
        }

        public bool TryLoadAssembly(string assemblyName, out Assembly assembly)
        {
            assembly = Assembly.Load(assemblyName);
            return true;
        }
    }
}
