using System;
using Ixvivex.Core.Runtime.Logging;

namespace Ixvivex.Core.Runtime.Internal.Logging
{
    /// <summary>
    /// Provides logger instances to other components.
    /// </summary>
    internal sealed class LogProvider : ILogProvider
    {
        private readonly ILogManager m_LogManager;

        public LogProvider(ILogManager logManager)
        {
            m_LogManager = logManager;
        }

        /// <summary>
        /// Returns a <code>ILog</code> instance for the given logger name. 
        /// </summary>
        public ILog GetLogger(string name)
        {
            return m_LogManager.DefaultRepository.GetLog(name);
        }
        
        /// <summary>
        /// Returns a <code>ILog</code> instance for the given logger name.
        /// </summary>
        public ILog GetLogger(string name, string repository)
        {
            return m_LogManager.GetRepository(repository).GetLog(name);
        }

        /// <summary>
        /// Returns a <code>ILog</code> instance for the given logger type.
        /// </summary>
        public ILog GetLogger(Type type)
        {
            return m_LogManager.DefaultRepository.GetLog(type);
        }

        /// <summary>
        /// Returns a <code>ILog</code> instance for the given logger type.
        /// </summary>
        public ILog GetLogger(Type type, string repository)
        {
            return m_LogManager.GetRepository(repository).GetLog(type);
        }
    }
}
