using Vellalia.Umberto.ProductPeculiarity.Properties;

namespace Vellalia.Umberto.ProductPeculiarity
{
    using Guid = System.Guid;

    /// <summary>
    /// Static lookup tables and identifiers that describe this product's material model, its
    /// required master data and its library naming; values are fixed at type initialization.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Identifies the property specification, that designates the weighting factor indicating
        /// the equivalent amount of CO2 of any evolved gas.
        /// </summary>
        public static readonly Guid Co2EquivalentPropertySpecificationGuid = Material.Constants.Ipcc2013Gwp100APropertySpecificationGuidInstance;

        /// <summary>
        /// Returns the label for the Sankey mode "Variable costs"
        /// </summary>
        public static string SankeyModeLabelVariableCosts => Resources.SankeyModeLabel_VariableCosts;

        ///<summary>
        /// These MasterData are strictly required so that Umberto is functional
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<System.Guid, string> RequiredMasterDataGuids =
            new System.Collections.Generic.Dictionary<System.Guid, string>
            {
                { new System.Guid("EF496D03-E795-4F65-9AFB-6DE0C98ADB68"), "Umberto EfficiencyPlus Specific" },
                { new System.Guid("143475dc-8922-4072-bffe-712a54ba9a09"), "Unit Types" }
            };

        /// <summary>
        /// This dictionary needs to be filled with the "FileName" value of the MasterData, the value being the name for the library to be added.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, string> MasterDataLibraryNames =
             new System.Collections.Generic.Dictionary<string, string>
             {
                 { "EI2GWP", "ecoinvent 2 - GWP" },
                 { "EI3GWP", "ecoinvent 3 - GWP" },
                 { "PAS", "PAS 2050" },
                 { "BIO", "BioGrace" },
                 { "COL", "Colombian Datasets (GAIA)" }
             };

        ///<summary>
        /// Used to write the deprecation warning when there is an old GUID among the MasterData that are installed at the new used location.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, string> MasterDataNameByOutdatedNames = new System.Collections.Generic.Dictionary<string, string>();
    }
}
