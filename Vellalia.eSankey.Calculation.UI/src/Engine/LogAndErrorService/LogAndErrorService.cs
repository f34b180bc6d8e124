/*
 * Keeps each model's log lines in memory, keyed by ModelId. Arrays are cloned both on the way in
 * and on the way out, so callers never hold the stored array itself.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core;

namespace Vellalia.eSankey.Calculation.Engine.LogAndErrorService
{
    [IoC]
    internal class LogAndErrorService : ILogAndErrrorService
    {
        private readonly Dictionary<ModelId, string[]> m_Logs = new Dictionary<ModelId, string[]>();

        public string[] GetLog(ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }
            return m_Logs.TryGetValue(modelId, out var log) ? (string[])log.Clone() : new string[0];
        }

        public void AddLog(ModelId modelId, string[] logLines)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }
            // Cloning here means later changes to the caller's array do not alter the stored log;
            // a null array is stored as empty, and each call replaces the previous log.
            m_Logs[modelId] = (string[])(logLines ?? new string[0]).Clone();
        }
    }
}
