using System.Reflection;
using System.Resources;

namespace Ixvivex.Core.Utilities.Converter
{
    /// <summary>
    /// Class to handle Resource Enumeration
    /// </summary>
    public class ResourceEnumConverter<T> : LocalizableEnumConverter<T>
    {
        /// <summary>Initializes a new instance of the <see cref="T:ResourceEnumConverter" /> class.</summary>
        public ResourceEnumConverter()
        {
            // GetExecutingAssembly is the assembly holding this class, so names are looked up in
            // its Properties.Resources, not in the assembly that defines T.
            var myAssembly = Assembly.GetExecutingAssembly();
            var resman = new ResourceManager(myAssembly.GetName().Name + ".Properties.Resources", myAssembly);
            Localizer = resman.GetString;
        }

    }
}
