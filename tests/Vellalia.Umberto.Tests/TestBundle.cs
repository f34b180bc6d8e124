using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Vellalia.Umberto.Common.Caching;
using Vellalia.Umberto.Project;

// The test assembly is a bundle: it plays the plug-ins that are not in the repo (the net editor's
// and the phase frame's commands) and a cache provider, registered as the program's bundles do.
namespace Vellalia.Umberto.Tests
{
    public static class TestBundle
    {
        public const string Id = "vellalia.umberto.tests";
    }

    /// <summary>
    /// The net editor's open command: remembers the model of the selection it is run on.
    /// </summary>
    public class OpenModelCommand : IExecutable
    {
        public static readonly List<object> OpenedModels = new List<object>();

        private readonly Ixvivex.UI.ISelectionService m_SelectionService;

        public OpenModelCommand(Ixvivex.UI.ISelectionService selectionService)
        {
            m_SelectionService = selectionService;
        }

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            OpenedModels.Add(((Ixvivex.UI.IObjectSelection)m_SelectionService.CurrentSelection).SelectedElement);
            return ExecutionResult.CreateSuccess();
        }
    }

    /// <summary>
    /// The phase frame command of the category plug-in: counts its runs.
    /// </summary>
    public class InsertPhaseFrameCommand : IExecutable
    {
        public static int Runs;

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            Runs++;
            return ExecutionResult.CreateSuccess("Phase frame inserted.");
        }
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
