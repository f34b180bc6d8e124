using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// Finds the assemblies that extensions name (e.g. the icon contributions of the UI) among the
    /// loaded ones, or loads them.
    /// </summary>
    [Service(typeof(IAssemblyLoaderService), typeof(AssemblyLoaderService), "ixvivex.core.runtime.assemblyLoaderService", "ixvivex.core.runtime.internal", Name = OriginalName)]
    internal sealed class AssemblyLoaderService : Service, IAssemblyLoaderService
    {
        private const string OriginalName = "Assembly Loader Service";

        /// <summary>
        /// A simple name matches an assembly of that name; a full name must match exactly.
        /// </summary>
        public bool TryGetLoadedAssembly(string assemblyName, out Assembly assembly)
        {
            assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(
                loaded => loaded.FullName == assemblyName || loaded.GetName().Name == assemblyName);
            return assembly != null;
        }

        public bool TryLoadAssembly(string assemblyName, out Assembly assembly)
        {
            try
            {
                assembly = Assembly.Load(assemblyName);
                return true;
            }
            catch (Exception exception) when (exception is FileNotFoundException || exception is FileLoadException || exception is BadImageFormatException)
            {
                Log.Warn(string.Format("Could not load assembly '{0}'.", assemblyName), exception);
                assembly = null;
                return false;
            }
        }
    }
}
