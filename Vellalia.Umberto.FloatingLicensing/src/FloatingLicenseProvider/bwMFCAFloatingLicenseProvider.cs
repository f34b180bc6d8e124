/*
 * Supplies the license provider for one floating-license product, bound to a fixed license file
 * name and to one of two parameter sets. Callers get instances only through Create, which asks
 * Settings.UseStagingServer which set to use. The private constructor passes that XML and the
 * resolved license file path to the base provider, which handles reading, writing and the
 * authentication calls.
 */
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;


namespace Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider
{
    public class bwMFCAFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        /// <summary>
        /// This is the library parameter XML for the staging server: product identity, key
        /// material, key strength 10, one authentication allowed, no deauthentications, and neither
        /// the first authentication date nor application data included. It differs from
        /// LICENSE_PARAMETERS only in the authentication server it names.
        /// </summary>
        private const string LICENSE_PARAMETERS_STAGING = 
            "<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto bw!MFCA (Floating License)</ProductName><ProductPassword>PRODUCT_PASSWORD_PLACEHOLDER</ProductPassword><RSAKeyValue><Modulus>RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>RSA_P_PLACEHOLDER</P><Q>RSA_Q_PLACEHOLDER</Q><DP>RSA_DP_PLACEHOLDER</DP><DQ>RSA_DQ_PLACEHOLDER</DQ><InverseQ>RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>RSA_D_PLACEHOLDER</D></RSAKeyValue><DesignSignature>DESIGN_SIGNATURE_PLACEHOLDER</DesignSignature><RuntimeSignature>RUNTIME_SIGNATURE_PLACEHOLDER</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>http://staging.example:6846/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>SERVER_RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>SERVER_RSA_P_PLACEHOLDER</P><Q>SERVER_RSA_Q_PLACEHOLDER</Q><DP>SERVER_RSA_DP_PLACEHOLDER</DP><DQ>SERVER_RSA_DQ_PLACEHOLDER</DQ><InverseQ>SERVER_RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>SERVER_RSA_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// These parameters are used when Settings.UseStagingServer returns false.
        /// </summary>
        private const string LICENSE_PARAMETERS =
            "<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto bw!MFCA (Floating License)</ProductName><ProductPassword>PRODUCT_PASSWORD_PLACEHOLDER</ProductPassword><RSAKeyValue><Modulus>RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>RSA_P_PLACEHOLDER</P><Q>RSA_Q_PLACEHOLDER</Q><DP>RSA_DP_PLACEHOLDER</DP><DQ>RSA_DQ_PLACEHOLDER</DQ><InverseQ>RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>RSA_D_PLACEHOLDER</D></RSAKeyValue><DesignSignature>DESIGN_SIGNATURE_PLACEHOLDER</DesignSignature><RuntimeSignature>RUNTIME_SIGNATURE_PLACEHOLDER</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>https://activation.example/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>SERVER_RSA_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>SERVER_RSA_P_PLACEHOLDER</P><Q>SERVER_RSA_Q_PLACEHOLDER</Q><DP>SERVER_RSA_DP_PLACEHOLDER</DP><DQ>SERVER_RSA_DQ_PLACEHOLDER</DQ><InverseQ>SERVER_RSA_INVERSEQ_PLACEHOLDER</InverseQ><D>SERVER_RSA_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// This is a bare file name. LicenseFileResolver.GetFullLicFileName turns it into the full
        /// path passed to the base constructor.
        /// </summary>
        private const string LicFileName = "bwMFCA.lic";

        private bwMFCAFloatingLicenseProvider(string licenseParameter) : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        /// <summary>
        /// The setting is read on each call, and a provider keeps the parameters it was built with,
        /// so a change to the staging setting affects only providers created afterwards.
        /// </summary>
        public static bwMFCAFloatingLicenseProvider Create()
        {
            if (Settings.UseStagingServer())
            {
                return new bwMFCAFloatingLicenseProvider(LICENSE_PARAMETERS_STAGING);
            }
            else
            {
                return new bwMFCAFloatingLicenseProvider(LICENSE_PARAMETERS);
            }
        }
    }
}
