namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// The role of a material or cost type group in a material flow cost accounting (MFCA).
    /// </summary>
    public enum MfcaMaterialGroupType
    {
        RawAndAuxiliaryMaterials,
        IntermediateGoods,
        Energy,
        MaterialLosses,
        Emission,
        Product,
        UnavoidableWaste,
        WasteManagementCosts,
        EnergyCosts,
        SystemCosts
    }
}
