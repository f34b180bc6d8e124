/*
 * Holds fixed licensing settings: the license product identifier, the product names whose licenses
 * can be updated, the floating-license server type and service name, the default version type,
 * limited-edition watermark and nag text, and a default culture. Values needing computation are
 * built once during static initialization.
 */
using System;
using Vellalia.Umberto.Common;
using Vellalia.Umberto.ProductPeculiarity.Properties;

namespace Vellalia.Umberto.ProductPeculiarity
{
    using String = System.String;

    public static class LicensingConstants
    {
        private const string BuildDateTimeLocalString = "02/04/2022 11:21:01";
        public static readonly string LimitedVersionDescriptor = String.Empty;
        public static readonly string VersionNewsLimitationSectionCaption = Properties.Resources.VersionNewsLimitationSectionCaption;
        /// <summary>
        /// The invariant format reads the string as month/day/year on every machine; a string that
        /// fails to parse throws during type initialization, making every member of this class
        /// unusable.
        /// </summary>
        public static readonly DateTime BuildDateTimeLocal = DateTime.Parse(BuildDateTimeLocalString, System.Globalization.DateTimeFormatInfo.InvariantInfo);

        public const string LicenseProductId = "UmbertoEfficiencyPlus_10-12";

        public static readonly string[] UpdateableProducts =
        {
            "Umberto for Carbon Footprint",
            "Umberto for Carbon Footprint pro",

            "Umberto NXT CO2",
            "Umberto NXT CO2 pro",

            "Umberto NXT Efficiency",

            "bw!MFCA",
            "Umberto NXT MFCA",

            "Umberto Efficiency+"
        };

        public static readonly string[] OutdatedProductNames
            = new string[] { };

        public static class Floating
        {
            /// <summary>
            /// Pairs the license server type with the service name it is reached under.
            /// </summary>
            public static Type ServiceType = typeof(global::Vellalia.FloatingLicensing.Core.LicenseServers.UmbertoEfficiencyPlusLicenseServer);
            public static String ServiceUri = "UmbertoEfficiencyPlus";
        }

        public const VersionType DefaultVersionType = VersionType.ExtensiveEducationalPlus;

        public const bool ShowWatermarkForLimited = true;
        public const string LimitedVersionNagText = "Educational License";

        public static System.Globalization.CultureInfo DefaultLanguage = new System.Globalization.CultureInfo("en");

        /// <summary>
        /// Identifies the products we are able to open in trial.
        /// These products are the non-basic products, that are otherwise not able to open in trialmode.
        /// </summary>
        public static readonly string[] ProductsOpenInTrialVersion =
        {
        };

        /// <summary>
        /// The "{0}" placeholder yields the product name unchanged, so no limited indicator is
        /// appended.
        /// </summary>
        public const string ProductNameFormatStringWithLimitedIndicator = "{0}";
    }
}
