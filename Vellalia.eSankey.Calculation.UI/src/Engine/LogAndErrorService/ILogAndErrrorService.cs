namespace Vellalia.eSankey.Calculation.Engine.LogAndErrorService
{
    /// <summary>
    /// Keeps the calculation log of each model.
    /// </summary>
    public interface ILogAndErrrorService
    {
        /// <summary>
        /// A copy of the model's log lines; empty for a model without a log.
        /// </summary>
        string[] GetLog(ModelId modelId);

        /// <summary>
        /// Replaces the model's log with the given lines.
        /// </summary>
        void AddLog(ModelId modelId, string[] logLines);
    }
}
