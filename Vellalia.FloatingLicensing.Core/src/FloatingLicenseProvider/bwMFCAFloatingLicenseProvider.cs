/*
 * Builds the authenticated license provider for one product and points it at a license file under
 * the shared per-version data folder. It chooses between two parameter sets according to
 * configuration. Create is the only way to get an instance, since the constructor is private.
 */
using Vellalia.FloatingLicensing.Core.ExternalReferences;

namespace Vellalia.FloatingLicensing.Core.FloatingLicenseProvider
{
    public class bwMFCAFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        /// <summary>
        /// Parameter block used when the UseStagingServer setting is true. It has the same XML
        /// layout as LicenseParameters and differs in the authentication service address and the
        /// key values.
        /// </summary>
        private const string LicenseParametersStaging = "<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto bw!MFCA (Floating License)</ProductName><RSAKeyValue><Modulus>STAGING_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>STAGING_DESIGN_SIGNATURE_PLACEHOLDER</DesignSignature><RuntimeSignature>STAGING_RUNTIME_SIGNATURE_PLACEHOLDER</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>http://licensing-staging.example:6846/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>STAGING_SERVER_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>STAGING_SERVER_P_PLACEHOLDER</P><Q>STAGING_SERVER_Q_PLACEHOLDER</Q><DP>STAGING_SERVER_DP_PLACEHOLDER</DP><DQ>STAGING_SERVER_DQ_PLACEHOLDER</DQ><InverseQ>STAGING_SERVER_INVERSEQ_PLACEHOLDER</InverseQ><D>STAGING_SERVER_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// Parameter block used by default. Its XML holds the product name, public key and
        /// signatures, authentication limits, service address and server key values, which the base
        /// provider reads.
        /// </summary>
        private const string LicenseParameters = "<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto bw!MFCA (Floating License)</ProductName><RSAKeyValue><Modulus>MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>DESIGN_SIGNATURE_PLACEHOLDER</DesignSignature><RuntimeSignature>RUNTIME_SIGNATURE_PLACEHOLDER</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>https://activation.example/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>SERVER_MODULUS_PLACEHOLDER</Modulus><Exponent>AQAB</Exponent><P>SERVER_P_PLACEHOLDER</P><Q>SERVER_Q_PLACEHOLDER</Q><DP>SERVER_DP_PLACEHOLDER</DP><DQ>SERVER_DQ_PLACEHOLDER</DQ><InverseQ>SERVER_INVERSEQ_PLACEHOLDER</InverseQ><D>SERVER_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";

        /// <summary>
        /// This name is resolved by LicenseFileResolver. With file version major part 4, the
        /// provider reads 4\bwMFCA.lic under the common application data service folder.
        /// </summary>
        private const string LicFileName = "bwMFCA.lic";
        
        /// <summary>
        /// The file path is resolved on each construction, but the resolver caches its base folder
        /// for the whole process.
        /// </summary>
        private bwMFCAFloatingLicenseProvider(string licenseParameter) : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName)) { }

        public static bwMFCAFloatingLicenseProvider Create()
        {            
            // A missing or unparsable setting counts as false, so the production parameters are
            // the default.
            if (Settings.UseStagingServer())
            {
                return new bwMFCAFloatingLicenseProvider(LicenseParametersStaging);
            }
            else {
                return new bwMFCAFloatingLicenseProvider(LicenseParameters);
            }
        }
    }
}
