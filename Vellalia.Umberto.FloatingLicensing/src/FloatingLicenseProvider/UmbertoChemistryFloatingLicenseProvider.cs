/*
 * Creates a floating-license provider for one product, using either a staging or a default XML
 * parameter set. Settings.UseStagingServer() decides which set is used each time Create runs. The
 * provider is given the full path of its own license file, built by LicenseFileResolver from a
 * constant name. Outside code cannot call the private constructor and must go through Create.
 * Checking and storing the license is left to the base provider.
 */
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;
using Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider;

namespace Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider
{
    /// <summary>
    /// Adds no fields or overrides. It only fixes which parameters and file the base provider gets.
    /// </summary>
    public class UmbertoChemistryFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        /// <summary>
        /// Selected only in staging mode. It has the same element layout as LICENSE_PARAMETERS but
        /// different server and key values. Keep the two strings structurally in step.
        /// </summary>
        private const string LICENSE_PARAMETERS_STAGING = "<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto Chemistry (Floating License)</ProductName><ProductPassword>STAGING_PRODUCT_PASSWORD_PLACEHOLDER</ProductPassword><RSAKeyValue><Modulus>STAGING_RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>STAGING_RSA_P_PLACEHOLDER</P><Q>STAGING_RSA_Q_PLACEHOLDER</Q><DP>STAGING_RSA_DP_PLACEHOLDER</DP><DQ>STAGING_RSA_DQ_PLACEHOLDER</DQ><InverseQ>STAGING_RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>STAGING_RSA_D_PLACEHOLDER</D></RSAKeyValue><DesignSignature>STAGING_DESIGN_SIGNATURE_PLACEHOLDER</DesignSignature><RuntimeSignature>STAGING_RUNTIME_SIGNATURE_PLACEHOLDER</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>http://licensing-staging.example:6846/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>STAGING_SERVER_RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>STAGING_SERVER_RSA_P_PLACEHOLDER</P><Q>STAGING_SERVER_RSA_Q_PLACEHOLDER</Q><DP>STAGING_SERVER_RSA_DP_PLACEHOLDER</DP><DQ>STAGING_SERVER_RSA_DQ_PLACEHOLDER</DQ><InverseQ>STAGING_SERVER_RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>STAGING_SERVER_RSA_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// Default parameters, also allowing one authentication and no deauthentication.
        /// </summary>
        private const string LICENSE_PARAMETERS = "<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto Chemistry (Floating License)</ProductName><ProductPassword>PRODUCT_PASSWORD_PLACEHOLDER</ProductPassword><RSAKeyValue><Modulus>RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>RSA_P_PLACEHOLDER</P><Q>RSA_Q_PLACEHOLDER</Q><DP>RSA_DP_PLACEHOLDER</DP><DQ>RSA_DQ_PLACEHOLDER</DQ><InverseQ>RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>RSA_D_PLACEHOLDER</D></RSAKeyValue><DesignSignature>DESIGN_SIGNATURE_PLACEHOLDER</DesignSignature><RuntimeSignature>RUNTIME_SIGNATURE_PLACEHOLDER</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>https://activation.example/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>SERVER_RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>SERVER_RSA_P_PLACEHOLDER</P><Q>SERVER_RSA_Q_PLACEHOLDER</Q><DP>SERVER_RSA_DP_PLACEHOLDER</DP><DQ>SERVER_RSA_DQ_PLACEHOLDER</DQ><InverseQ>SERVER_RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>SERVER_RSA_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// A bare file name, turned into a full path by LicenseFileResolver. It is distinct from
        /// the other product's file, so each keeps its own license.
        /// </summary>
        private const string LicFileName = "Umberto NXT Chemistry.lic";
        /// <summary>
        /// The path is computed here, once, each time an instance is built.
        /// </summary>
        private UmbertoChemistryFloatingLicenseProvider(string licenseParameter)
            : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        /// <summary>
        /// Creating the VellaliaAuthenticatedLicenseProvider
        /// </summary>
        public static UmbertoChemistryFloatingLicenseProvider Create()
        {
            // The setting is evaluated per call. An instance made earlier keeps whichever
            // parameter set it was built with.
            if (Settings.UseStagingServer())
            {
                return new UmbertoChemistryFloatingLicenseProvider(LICENSE_PARAMETERS_STAGING);
            }

            // Fallback when staging is not requested.
            return new UmbertoChemistryFloatingLicenseProvider(LICENSE_PARAMETERS);
        }
    }
}
