namespace Vellalia.Umberto.Common
{
    /// <summary>
    /// The method by which a project's inventory is assessed.
    /// </summary>
    public enum InventoryAssessmentType
    {
        /// <summary>
        /// Material flow cost accounting.
        /// </summary>
        MFCA
    }
}
