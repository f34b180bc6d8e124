/*
 * Holds the string identifiers used to register this assembly's components: the bundle name passed
 * with each Component attribute shown, the extension ids for the cache components, and one
 * extension point id.
 */
namespace Vellalia.Umberto.Common.Caching
{
    public static class Constants
    {
        public static class Bundles
        {
            public const string API = "vellalia.umberto.common.caching";
        }

        public static class Extensions
        {
            /// <summary>
            /// Used by the factory's Component attribute, not by the delay manager class, which
            /// carries no attribute of its own.
            /// </summary>
            public const string UmbertoCacheUpdateDelayManager =
                "vellalia.umberto.common.caching.extensions.umbertoCacheUpdateDelayManager";

            public const string UmbertoCacheServiceDatabaseAccess =
                "vellalia.umberto.common.caching.extension.umbertoCacheServiceDatabaseAccess";

            public const string UmbertoLocalCacheAccess =
                "vellalia.umberto.common.caching.extension.umbertoLocalCacheAccess";

            public const string UmbertoCacheService = "vellalia.umberto.common.caching.extension.umbertoCacheService";
        }

        public static class ExtensionPoints
        {
            public const string UmbertoCacheExtensionPointId =
                "vellalia.umberto.common.caching.extensionPoint.umbertoCacheExtension";
        }
    }
}
