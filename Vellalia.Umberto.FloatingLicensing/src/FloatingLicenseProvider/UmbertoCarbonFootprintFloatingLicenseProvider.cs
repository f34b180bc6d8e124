/*
 * Builds a floating-license provider for one product by choosing one of two fixed XML parameter
 * sets and pairing it with a license file path. The choice depends on Settings.UseStagingServer()
 * at the moment Create is called. The file path comes from a fixed file name resolved through
 * LicenseFileResolver. The constructor is private, so Create is the only way to get an instance.
 * All licensing behaviour lives in the base provider, which receives both values.
 */
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;
using Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider;

namespace Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider
{
    /// <summary>
    /// Holds no state of its own. Everything it knows is handed to the base constructor.
    /// </summary>
    public class UmbertoCarbonFootprintFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        /// <summary>
        /// Used only when the staging setting is on. Its layout matches LICENSE_PARAMETERS, while
        /// the server endpoint and key material differ. A structural change to one string should be
        /// mirrored in the other so both modes keep working.
        /// </summary>
        private const string LICENSE_PARAMETERS_STAGING = "<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto CO2 (Floating License)</ProductName><ProductPassword>STAGING_PRODUCT_PASSWORD_PLACEHOLDER</ProductPassword><RSAKeyValue><Modulus>STAGING_RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>STAGING_RSA_P_PLACEHOLDER</P><Q>STAGING_RSA_Q_PLACEHOLDER</Q><DP>STAGING_RSA_DP_PLACEHOLDER</DP><DQ>STAGING_RSA_DQ_PLACEHOLDER</DQ><InverseQ>STAGING_RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>STAGING_RSA_D_PLACEHOLDER</D></RSAKeyValue><DesignSignature>STAGING_DESIGN_SIGNATURE_PLACEHOLDER</DesignSignature><RuntimeSignature>STAGING_RUNTIME_SIGNATURE_PLACEHOLDER</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>http://licensing-staging.example:6846/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>STAGING_SERVER_RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>STAGING_SERVER_RSA_P_PLACEHOLDER</P><Q>STAGING_SERVER_RSA_Q_PLACEHOLDER</Q><DP>STAGING_SERVER_RSA_DP_PLACEHOLDER</DP><DQ>STAGING_SERVER_RSA_DQ_PLACEHOLDER</DQ><InverseQ>STAGING_SERVER_RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>STAGING_SERVER_RSA_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// Default parameter set, used whenever the staging setting is off. Like the staging set,
        /// it carries one allowed authentication and zero deauthentications.
        /// </summary>
        private const string LICENSE_PARAMETERS = "<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto CO2 (Floating License)</ProductName><ProductPassword>PRODUCT_PASSWORD_PLACEHOLDER</ProductPassword><RSAKeyValue><Modulus>RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>RSA_P_PLACEHOLDER</P><Q>RSA_Q_PLACEHOLDER</Q><DP>RSA_DP_PLACEHOLDER</DP><DQ>RSA_DQ_PLACEHOLDER</DQ><InverseQ>RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>RSA_D_PLACEHOLDER</D></RSAKeyValue><DesignSignature>DESIGN_SIGNATURE_PLACEHOLDER</DesignSignature><RuntimeSignature>RUNTIME_SIGNATURE_PLACEHOLDER</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>https://activation.example/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>SERVER_RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>SERVER_RSA_P_PLACEHOLDER</P><Q>SERVER_RSA_Q_PLACEHOLDER</Q><DP>SERVER_RSA_DP_PLACEHOLDER</DP><DQ>SERVER_RSA_DQ_PLACEHOLDER</DQ><InverseQ>SERVER_RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>SERVER_RSA_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// A bare file name with no directory. This product's name differs from the other
        /// provider's, so the two write separate license files.
        /// </summary>
        private const string LicFileName = "Umberto NXT CO2.lic";
        /// <summary>
        /// Resolves the full path once per instance, at construction, so the path is fixed for the
        /// provider's lifetime.
        /// </summary>
        private UmbertoCarbonFootprintFloatingLicenseProvider(string licenseParameter)
            : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        /// <summary>
        /// Creating the VellaliaAuthenticatedLicenseProvider
        /// </summary>
        public static UmbertoCarbonFootprintFloatingLicenseProvider Create()
        {
            // The setting is read on every call, so changing it affects only providers created
            // afterwards, not ones already returned.
            if (Settings.UseStagingServer())
            {
                return new UmbertoCarbonFootprintFloatingLicenseProvider(LICENSE_PARAMETERS_STAGING);
            }

            // Reached when the staging setting is off, which makes this the normal path.
            return new UmbertoCarbonFootprintFloatingLicenseProvider(LICENSE_PARAMETERS);
        }
    }
}
