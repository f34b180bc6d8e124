/*
 * Keeps one result collection per model in a dictionary that lives as long as the service.
 * GetResults returns the stored collection and creates and stores an empty one for a model it has
 * not seen. UpdateResults replaces the stored collection whole.
 */
using System;
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.Engine.Engine;

namespace Vellalia.eSankey.Calculation.Engine.ResultService
{
    [IoC]
    internal class ResultService : IResultService
    {
        private readonly Dictionary<ModelId, ResultCollection> m_Results = new Dictionary<ModelId, ResultCollection>();

        public ResultCollection GetResults(ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }
            // The new empty collection is stored, so later calls for the same model return this
            // same instance until UpdateResults replaces it.
            if (!m_Results.TryGetValue(modelId, out var results))
            {
                results = new ResultCollection();
                m_Results.Add(modelId, results);
            }
            return results;
        }

        public void UpdateResults(ModelId modelId, ResultCollection results)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }
            m_Results[modelId] = results ?? throw new ArgumentNullException(nameof(results));
        }
    }
}
