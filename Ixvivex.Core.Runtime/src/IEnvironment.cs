/*
 * Read-only facts about the host: platform, operating system, runtime and their versions, bit size
 * and processor architecture.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    public interface IEnvironment
    {
        PlatformID Platform { get; }

        string OS { get; }

        Version OSVersion { get; }

        ClrType ClrType { get; }

        string Clr { get; }

        Version ClrVersion { get; }

        int BitSize { get; }

        string ProcessorArchitecture { get; }
    }
}
