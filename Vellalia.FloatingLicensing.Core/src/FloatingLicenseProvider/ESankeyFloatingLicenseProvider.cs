/*
 * Supplies the fixed license configuration for one floating-license product and builds a provider
 * from it. Two XML parameter sets are compiled in, one aimed at a staging authentication server
 * and one at the production server. They differ only in the product RSA modulus, the design and
 * runtime signatures, the server URL and the server key block; the product name, key strength 20,
 * serial format and authentication limits are the same in both. Create reads
 * Settings.UseStagingServer, picks one set and passes it to the private constructor. The
 * constructor pairs that set with the resolved license file path and hands both to
 * VellaliaAuthenticatedLicenseProvider.
 */
using Vellalia.FloatingLicensing.Core.ExternalReferences;

namespace Vellalia.FloatingLicensing.Core.FloatingLicenseProvider
{
    /// <summary>
    /// Adds no instance members of its own, so the product-specific behaviour comes only from which
    /// XML string and which license file path reach the base constructor.
    /// </summary>
    public class ESankeyFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        //
        //  Contains the license provider data
        //
        const string LicenseParametersStaging =
            "<AuthenticatedLicenseParameters>" +
            "<EncryptedLicenseParameters>" +
            "<ProductName>e!Sankey 4 (Floating License)</ProductName>" +
            "<RSAKeyValue>" +
            "<Modulus>xY7BJUYl3OrD68G5qd3sCgxb3P9WUztg6q4hlWWvlkh1ba1QxY3N4Uku2eBJTB+OW4o2+bdnF9OWEQPEvrlc2J1FwGA6mV9InBnMpdQJ8DFqeg32zEnF+IQM/LMPKDwMGLUPuFr3RoTNv7N3afPsQSIFFX7/D3yjR78px3UnNUE=</Modulus>" +
            "<Exponent>AQAB</Exponent>" +
            "</RSAKeyValue>" +
            "<DesignSignature>mZl55E+dGhNCmmlhkt4kidbCd5bVUWLEULwyatHIvOLctf+21aYiw0EW5rV+Hwe3DEAKOuT+0bRgxP6cULFJYDdaQl50n8JZw0QOaIWmD+KDchEwlWdYcMckPkXu14s4x0KX2TC7i+53yeL1URK0JLN5MWq5sdb+fRjZ6VEysos=</DesignSignature>" +
            "<RuntimeSignature>vH41sb8NPQG4MokzsjHpBzlOkNO/SNnGKMFKaRG/hRTzvDRQP5n/n9eOzZ6Ts0Xm+RkMOFD/+n7/XrpxUn9c8VE4UQ/FpWJ4joQqtlskBHOGwHYoKMvjj7EvBAXsIcYP+R69E5BkhzHlueoyW7CHAcOWMmjsLHz0LLumeqHv65k=</RuntimeSignature>" +
            "<KeyStrength>20</KeyStrength>" +
            "<ShortSerialNo>False</ShortSerialNo>" +
            "</EncryptedLicenseParameters>" +
            "<AuthenticationPassword />" +
            "<MaxAuthentications>1</MaxAuthentications>" +
            "<MaxDeauthentications>0</MaxDeauthentications>" +
            "<IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate>" +
            "<IncludeApplicationData>False</IncludeApplicationData>" +
            "<AuthenticationServerURL>http://staging-license.example:6846/AuthenticationService.asmx</AuthenticationServerURL>" +
            "<ServerRSAKeyValue>" +
            "<Modulus>v1lc8MnXGyvBMP0KVJIKdU00oVZ11gKmsNQ/t6ZMfeH496fEj49D5x+riMnYNormcu1yQd3mePUIcsD1NQvspygcUum+xaarEyH4C0iFyyrnE1xEcO5/oPT9TQxfuMW9YyxPV21PV8wAfXyNJqby29OpRuCO7yUYgIHfv1w9Wr0=</Modulus>" +
            "<Exponent>AQAB</Exponent>" +
            "<P>SERVER_RSA_P_PLACEHOLDER</P>" +
            "<Q>SERVER_RSA_Q_PLACEHOLDER</Q>" +
            "<DP>SERVER_RSA_DP_PLACEHOLDER</DP>" +
            "<DQ>SERVER_RSA_DQ_PLACEHOLDER</DQ>" +
            "<InverseQ>SERVER_RSA_INVERSEQ_PLACEHOLDER</InverseQ>" +
            "<D>SERVER_RSA_D_PLACEHOLDER</D>" +
            "</ServerRSAKeyValue>" +
            "</AuthenticatedLicenseParameters>";

        //
        //  Contains the license provider data
        //
        const string LicenseParameters =
            "<AuthenticatedLicenseParameters>" +
            "<EncryptedLicenseParameters>" +
            "<ProductName>e!Sankey 4 (Floating License)</ProductName>" +
            "<RSAKeyValue>" +
            "<Modulus>wuYseaP3yoncisRMzrxwvYpolq4cjCj9sNOc2h6T6ghhAX7mXay2TJLTrmICYrMBnP12t93ej4X4MJqfH7SkZMSX4/qffa0+hiuUYahZp4lLiindNbERARUxuLB/YrwCg1ss0S06Cg+K8wHNo0C2hKVN1ggB8s3w7tu8vv+i0D0=</Modulus>" +
            "<Exponent>AQAB</Exponent>" +
            "</RSAKeyValue>" +
            "<DesignSignature>j093pz5ngJnoYHVD+yxCbosJ8X7/SQA0a6GlG0HfrL/qjAr2O6QePs10RAUxZ3OEIOAw3mIJ/F94Trtj1J8KlfS/IQTjWBj6LSHdqhERWPNAAh6JmAc2+iTRBV3GhFl43OJSBdPB00dWYMJy/a7HAmVFUs7MEadbh6bJYvrvoHg=</DesignSignature>" +
            "<RuntimeSignature>JbrhT1As9wBlMiupMh/tMks8C6zbOmEX2jxkn5R3As6MMtUPTw6Dzd6ljw8smuhFwF9XA7sUQ3gwa3hk+bOeyp/eFSTc+hL2xgQqHC76x4EOGnqItub2SjwVtYyTxxGh+h7+s9G0L9PASdz9sVKx0Q/oZ25R00VlTnNitjpNSBw=</RuntimeSignature>" +
            "<KeyStrength>20</KeyStrength>" +
            "<ShortSerialNo>False</ShortSerialNo>" +
            "</EncryptedLicenseParameters>" +
            "<AuthenticationPassword />" +
            "<MaxAuthentications>1</MaxAuthentications>" +
            "<MaxDeauthentications>0</MaxDeauthentications>" +
            "<IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate>" +
            "<IncludeApplicationData>False</IncludeApplicationData>" +
            "<AuthenticationServerURL>https://activation.example/AuthenticationService.asmx</AuthenticationServerURL>" +
            "<ServerRSAKeyValue>" +
            "<Modulus>jMKK5A5Z3iAEwQmyrzIL0BudFAME+RyoVR8J4A3vmf45UzHInRywL4xGroYWaOIkp7IAAJlpHcj2tlQcBqwiWJBfQCuelakN6SaubFmTCvTE1QyH8OY8JSZ/ODkVMLVu4bvCHNDhFrFk8LxiDk3wo81SeR3HAlsCOYymP001zr8=</Modulus>" +
            "<Exponent>AQAB</Exponent>" +
            "<P>SERVER_RSA_P_PLACEHOLDER</P>" +
            "<Q>SERVER_RSA_Q_PLACEHOLDER</Q>" +
            "<DP>SERVER_RSA_DP_PLACEHOLDER</DP>" +
            "<DQ>SERVER_RSA_DQ_PLACEHOLDER</DQ>" +
            "<InverseQ>SERVER_RSA_INVERSEQ_PLACEHOLDER</InverseQ>" +
            "<D>SERVER_RSA_D_PLACEHOLDER</D>" +
            "</ServerRSAKeyValue>" +
            "</AuthenticatedLicenseParameters>";

        /// <summary>
        /// With no access modifier this constructor is private, so other code can only get an
        /// instance through Create. The file path comes from LicFileName whichever parameter set is
        /// passed, so staging and production share one license file.
        /// </summary>
        ESankeyFloatingLicenseProvider(string licenseParameter) : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        /// <summary>
        /// Builds a new provider on every call, with nothing cached. The setting is consulted once
        /// per call, so a later change to it only affects providers created after that change.
        /// </summary>
        public static ESankeyFloatingLicenseProvider Create()
        {
            // A true result selects the staging set, whose server URL is plain HTTP on port 6846
            // rather than the HTTPS production address.
            if (Settings.UseStagingServer())
            {
                // Both constants repeat the shared values such as product name, KeyStrength and
                // MaxAuthentications, so a change to any of those has to be made in both strings.
                return new ESankeyFloatingLicenseProvider(LicenseParametersStaging);
            }
            // Any result other than true falls through to the production parameters.
            return new ESankeyFloatingLicenseProvider(LicenseParameters);
        }

        /// <summary>
        /// The bare file name only. It is declared after its use in the constructor, which C#
        /// permits for constants, and the constructor passes it through
        /// LicenseFileResolver.GetFullLicFileName before the base class sees it.
        /// </summary>
        const string LicFileName = "e!Sankey4.lic";
    }
}
