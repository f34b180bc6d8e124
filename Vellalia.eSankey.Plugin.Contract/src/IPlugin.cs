/*
 * Contract every plugin implements: a description, initialization with the host, manager lookup by
 * type, and disposal.
 */
using System;

namespace Vellalia.eSankey.Plugin.Contract
{
    public interface IPlugin : IDisposable
    {
        string Description { get; }

        void Initialize(IPluginHost host);

        bool HasManager<T>();

        T GetManager<T>();
    }
}
