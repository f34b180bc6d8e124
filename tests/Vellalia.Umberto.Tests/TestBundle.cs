using System.IO;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Vellalia.Umberto.Common.Caching;
using Vellalia.Umberto.Project;

// The test assembly is a bundle: it plays a cache provider, registered as the program's bundles do.
namespace Vellalia.Umberto.Tests
{
    public static class TestBundle
    {
        public const string Id = "vellalia.umberto.tests";
    }

    /// <summary>
    /// Caches the name of the active project under the key "projectName"; counts how often it is
    /// asked for the value.
    /// </summary>
    [Extension("vellalia.umberto.tests.projectNameCacheProvider", TestBundle.Id, "vellalia.umberto.common.caching.extensionPoint.umbertoCacheExtension", typeof(ProjectNameCacheProvider))]
    public class ProjectNameCacheProvider : IUmbertoCacheProvider
    {
        public static int Calls;

        private readonly IProjectLifecycleSupport m_ProjectLifecycleSupport;

        public ProjectNameCacheProvider(IProjectLifecycleSupport projectLifecycleSupport)
        {
            m_ProjectLifecycleSupport = projectLifecycleSupport;
        }

        public bool CanHandle(CacheQueryParameter parameter)
        {
            return parameter.Key == "projectName";
        }

        public byte[] CreateCacheValue(CacheQueryParameter parameter)
        {
            Calls++;
            using (var stream = new MemoryStream())
            {
                new XmlSerializer(typeof(string)).Serialize(stream, m_ProjectLifecycleSupport.ActiveProject.Name);
                return stream.ToArray();
            }
        }
    }
}
