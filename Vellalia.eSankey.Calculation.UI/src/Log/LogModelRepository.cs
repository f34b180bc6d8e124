/*
 * Builds a LogModel from the log lines that the log-and-error service returns for a model, joining
 * them into one newline-separated text.
 */
using System;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.Engine.LogAndErrorService;
using Vellalia.eSankey.Calculation.UI.Solution;

namespace Vellalia.eSankey.Calculation.UI.Log
{
    [IoC]
    internal class LogModelRepository : ILogModelRepository
    {
        readonly ILogAndErrrorService m_logAndErrorService;

        public LogModelRepository(ILogAndErrrorService logAndErrorService)
        {
            if (logAndErrorService == null)
                throw new ArgumentNullException(nameof(logAndErrorService));

            m_logAndErrorService = logAndErrorService;
        }

        public LogModel Get(ModelId modelId)
        {
            if (modelId == null)
                throw new ArgumentNullException(nameof(modelId));

            var logLines = m_logAndErrorService.GetLog(modelId);

            for (int i = 0; i < logLines.Length; i++)
            {
                // Line breaks inside an entry become spaces, so each entry stays on exactly one
                // line of the joined text; for example, "a" + NewLine + "b" becomes "a b". The
                // cleaned text is written back into the array the service returned.
                logLines[i] = logLines[i].Replace(Environment.NewLine, " ");
            }

            return new LogModel(modelId)
            {
                Log = string.Join(Environment.NewLine, logLines)
            };
        }
    }
}
