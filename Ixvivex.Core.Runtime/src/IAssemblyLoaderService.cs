using System.Reflection;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Finds and loads the assemblies that extensions name, e.g. those holding contributed resources.
    /// </summary>
    public interface IAssemblyLoaderService
    {
        /// <summary>
        /// Looks the assembly up among the assemblies already loaded.
        /// </summary>
        /// <param name="assemblyName">The (simple or full) name of the assembly.</param>
        /// <param name="assembly">The loaded assembly or <see langword="null"/>.</param>
        /// <returns>true if the assembly is loaded, otherwise false.</returns>
        bool TryGetLoadedAssembly(string assemblyName, out Assembly assembly);

        /// <summary>
        /// Loads the assembly.
        /// </summary>
        /// <param name="assemblyName">The (simple or full) name of the assembly.</param>
        /// <param name="assembly">The loaded assembly or <see langword="null"/>.</param>
        /// <returns>true if the assembly could be loaded, otherwise false.</returns>
        bool TryLoadAssembly(string assemblyName, out Assembly assembly);
    }
}
