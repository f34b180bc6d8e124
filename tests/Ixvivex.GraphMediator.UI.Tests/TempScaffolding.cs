// TEMPORARY (to be deleted once the runtime (045) has its own assembly loader service, which the
// UI's icon resource service needs): stands in for it, so that the workbench can start in the tests.
using System;
using System.Linq;
using System.Reflection;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI.Tests
{
    [Service(typeof(IAssemblyLoaderService), typeof(TempAssemblyLoaderService), "ixvivex.graphMediator.ui.tests.temp.assemblyLoaderService", "ixvivex.graphMediator.ui.tests")]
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
