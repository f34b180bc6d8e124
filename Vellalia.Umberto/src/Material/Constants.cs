using System;

namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// Identifiers of the material model: property specifications and the MFCA material groups.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Identifies the property specification of the IPCC 2013 GWP 100a weighting factor.
        /// </summary>
        public static readonly Guid Ipcc2013Gwp100APropertySpecificationGuidInstance = new Guid("8f266f97-5b93-4ce9-b559-9bc30f566f03");

        /// <summary>
        /// Identifies the boolean property specification that marks a material as a direct emission.
        /// </summary>
        public static readonly Guid MaterialEmissionTypePropertySpecificationGuidInstance = new Guid("5c1d5e0b-3f5a-4d2e-9a4b-2f6c8e7d1a90");

        public static class MfcaGroups
        {
            /// <summary>
            /// The fixed Guids of the MFCA material and cost type groups; a group keeps its Guid in
            /// every project built with it.
            /// </summary>
            public static class Id
            {
                public static readonly Guid WasteManagementCost = new Guid("7b4c2a91-0e35-4f6d-b8a2-c91d3e5f7a04");
                public static readonly Guid EnergyCost = new Guid("2e8f6b13-94c7-4a0d-a5e1-6d3b9c2f8e17");
                public static readonly Guid SystemCost = new Guid("c5a07d3e-1b69-4e82-9f4c-80e2a6d5b329");

                public static readonly Guid RawMaterials = new Guid("D08EB17B-C95A-4A75-8ABE-C6D3B98B821A");
                public static readonly Guid Intermediates = new Guid("FFEC5814-6BE4-4C7C-B4EE-A80F67D2959C");
                public static readonly Guid Products = new Guid("9F79866D-1005-4262-BFDF-A552F263A52B");
                public static readonly Guid Energy = new Guid("AE321193-EC54-4EAD-A232-434FFA2F7E13");
                public static readonly Guid Emissions = new Guid("38A261DE-D10A-4CC3-829A-04A6BA28881E");
                public static readonly Guid UnavoidableWaste = new Guid("8E0BD832-B433-4CEE-B022-7D3A637A323D");
                public static readonly Guid MaterialLoss = new Guid("5A42149C-F135-46C2-8B7E-A78E69D2CCAE");

                // The groups nested under the material loss group.
                public static readonly Guid Waste = new Guid("D299D2CB-17F0-46B5-81F7-6FD6FC765E0D");
                public static readonly Guid WasteWater = new Guid("1E6A39B7-2624-4326-B86F-08DC05547B7C");
                public static readonly Guid ProductionWaste = new Guid("DA6B3B2E-E859-4A26-96D9-A74625D8BFA1");
                public static readonly Guid Miscellaneous = new Guid("C3B90698-38EC-4EE9-8B46-E44BE98BA577");
            }
        }
    }
}
