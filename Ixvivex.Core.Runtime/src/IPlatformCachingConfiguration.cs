/*
 * Caching settings: whether caching is on, the cache path, and whether the cache is deleted on a
 * serialization error. Path carries property-grid metadata, the "Directories" category and a
 * display name from resources, and has no setter.
 */
using System.ComponentModel;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.Properties;
using System.Xml.Serialization;


namespace Ixvivex.Core.Runtime
{
    public interface IPlatformCachingConfiguration
    {
        bool DeleteCacheOnSerializationError { get; }

        [System.ComponentModel.Category("Directories")]
        [Description("The local application cache path. This cannot be changed at runtime.")]
        [LocalizableDisplayName( typeof( Properties.Resources ), "DisplayNameApplicationCachePath" )]
        string Path { get; }


        bool Enabled { get; }        
    }
}
