/*
 * Hands out loggers by name or by Type, each optionally within a named repository.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    public interface ILogProvider
    {
        #region GetLog methods ...

        ILog GetLogger(string name);

        ILog GetLogger(string name, string repository);

        ILog GetLogger(Type type);

        ILog GetLogger(Type type, string repository);

        #endregion
    }
}
