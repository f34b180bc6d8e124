/*
 * Supplies the provider for a second floating-license product with the same shape as the other
 * product provider: staging and production parameter XML, a fixed license file name, and a static
 * Create that picks the XML through Settings.UseStagingServer. Unlike that provider, its
 * parameters set a key strength of 10, allow one authentication and no deauthentications, and set
 * IncludeFirstAuthenticationDate and IncludeApplicationData to False. All file reading and writing
 * comes from VellaliaAuthenticatedLicenseProvider.
 */
using Vellalia.FloatingLicensing.Core.ExternalReferences;

namespace Vellalia.FloatingLicensing.Core.FloatingLicenseProvider
{
    /// <summary>
    /// Holds no state of its own; the class only fixes which parameters and which license file the
    /// base provider uses.
    /// </summary>
    public class UmbertoUniversalFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {

        #region Staging license

        /// <summary>
        /// Staging parameters, which share the product name and the authentication limits with the
        /// production block below; the keys, signatures and server address differ.
        /// </summary>
        private const string LicenseParametersStaging =
            "<AuthenticatedLicenseParameters><EncryptedLicenseParameters>" +
            "<ProductName>Umberto Universal (Floating License)</ProductName>" +
            "<RSAKeyValue><Modulus>qkVXZyh+OMSboTfIJK23BY1giVIpD3POzUDQZizAcBHP2GBgIW4I4B8SIqrobL8NiN1kxR4yJpjwL46TgYc2UcZ99E4rbPtoLiIU/ln3r+moCfwdV1vl6cIh4UwHu5ZB07nBmO12iHTSpHi1+ymf+M32hVMscvfdDulA73+KLr0=</Modulus>" +
            "<Exponent>AQAB</Exponent></RSAKeyValue>" +
            "<DesignSignature>BJRw0mryviXKmymVn1FvZp/agIdc/ajCVoSkg3hTu7rLFU3/T+BIVCMrfiVZFZApJLRVyMrLuRcnyvJD62UWfUexQBajI0jXDAB8WZ4u4ooFS1mKM5kk4eLwQLnjKcCjNeHybXSX+Le4icGaG2BB+xEkfFxli+2LwB9J2CIY2O4=</DesignSignature>" +
            "<RuntimeSignature>UQ7ioCF1dA85emLpBs8RYkCJUsTuNXr7RmE+SXQPgePifbGWbtXsAYD1bRcA7bu6mecxNEcj8fRCGhsGkchCNDjG97fzSPG8semAt1wiY1VfjyYN/jLkqu2kbgndNV+95pPVYNFMtsmlv01wJkx1R4+PpM1BNxNSytVRP2JIAKE=</RuntimeSignature>" +
            "<KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters>" +
            "<AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications>" +
            "<MaxDeauthentications>0</MaxDeauthentications>" +
            "<IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate>" +
            "<IncludeApplicationData>False</IncludeApplicationData>" +
            "<AuthenticationServerURL>http://staging.licensing.example:6846/AuthenticationService.asmx</AuthenticationServerURL>" +
            "<ServerRSAKeyValue><Modulus>1rGgkTgAHfLHhW0FW4FqilaJ5hFsVCE2lvcKkMDDVHrpHKxGNSXRoS+gKUoAIGo4p+RFA9aqE27Zk9jIXJmqUiUUhR/knslK3UznpffKoJfLE1GRI/DPHxBKYEpQp/ua8drJJmMTE1NXbBBZB5nTaN2DtBIumbdb5olGvqPu0y8=</Modulus>" +
            "<Exponent>AQAB</Exponent><P>SERVER_PRIVATE_KEY_P</P><Q>SERVER_PRIVATE_KEY_Q</Q>" +
            "<DP>SERVER_PRIVATE_KEY_DP</DP><DQ>SERVER_PRIVATE_KEY_DQ</DQ>" +
            "<InverseQ>SERVER_PRIVATE_KEY_INVERSEQ</InverseQ><D>SERVER_PRIVATE_KEY_D</D>" +
            "</ServerRSAKeyValue></AuthenticatedLicenseParameters>";

        #endregion Staging license
        #region Production license

        /// <summary>
        /// Production parameters, used whenever Settings.UseStagingServer returns false; the
        /// MaxAuthentications of 1 and MaxDeauthentications of 0 here belong to the parameter XML,
        /// not to the extended license's MaxAuthentications property, which ReadLicense fills from
        /// the license file.
        /// </summary>
        private const string LicenseParameters =
            "<AuthenticatedLicenseParameters><EncryptedLicenseParameters>" +
            "<ProductName>Umberto Universal (Floating License)</ProductName>" +
            "<RSAKeyValue><Modulus>vqZgVnOURq2FDGh0+Bb1zTGh8zZ1t1qqZeLD3xaVP53bFsFAclqruDx5oE9DEEtgnVlWog31ecEoPvBC585cyCwSsybzZsInGetvLxukl/HUPoynOatd2O+b2AbmCKtHxMxluXDuwAJEeebTsp58ruLTXGgOjL3eIYM7nkDL+Rk=</Modulus>" +
            "<Exponent>AQAB</Exponent></RSAKeyValue>" +
            "<DesignSignature>N/d60FBhHCVVQxHPGJVOMs57KR+KJnl+/EfKiwObFTeVhCzT3kbl02EOLcsDHcVzOa2aCJ3km9Ay+kajOrmH29HpMvhNLi+qU+teJgIscAQmhfHizthrNvSoebGQyNON1Ac153sCtH7CS45fw7NG7EIUeTwlqV0dOHMgGWuURXo=</DesignSignature>" +
            "<RuntimeSignature>Bsaa0pkoPpSFIGL3r/NK24k6gyG1+zsDexgx/IKGwfoSWZMeKHiJUSt9o5+d2niM0JZEP7TQ+YRo3jHcv/LDOQX06PEjEqtEeRmekNPm6vdShY4w4g9dBX9/eIkQcz/xL8R9MdSjroC3k5h86V7haIOZ3SB+P58BBRoe+OxhkXQ=</RuntimeSignature>" +
            "<KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters>" +
            "<AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications>" +
            "<MaxDeauthentications>0</MaxDeauthentications>" +
            "<IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate>" +
            "<IncludeApplicationData>False</IncludeApplicationData>" +
            "<AuthenticationServerURL>https://activation.licensing.example/AuthenticationService.asmx</AuthenticationServerURL>" +
            "<ServerRSAKeyValue><Modulus>y8tf766lfB0gstdQS9jWkt/0fcl5AeD+DNwtFH+KaWXyx+O3lDqVGk4BcLXntUzRsg8NKPiCipRTUNhWd6vjOyCHyy1zk8NQzlQXMaez53pWaTMxrSkQNc4YEv5ISRVdUD1es7nr4RdWyyOvLhbCnWfjHgokzfWCHG1U8AlA+Hc=</Modulus>" +
            "<Exponent>AQAB</Exponent><P>SERVER_PRIVATE_KEY_P</P><Q>SERVER_PRIVATE_KEY_Q</Q>" +
            "<DP>SERVER_PRIVATE_KEY_DP</DP><DQ>SERVER_PRIVATE_KEY_DQ</DQ>" +
            "<InverseQ>SERVER_PRIVATE_KEY_INVERSEQ</InverseQ><D>SERVER_PRIVATE_KEY_D</D>" +
            "</ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        #endregion Production license

        #region Common

        /// <summary>
        /// The name of the file containing the licence
        /// </summary>
        private const string LicFileName = "Umberto NXT Universal.lic";

        /// <summary>
        /// Private so that Create is the only entry point; the file name goes through
        /// LicenseFileResolver.GetFullLicFileName to become the path handed to the base provider.
        /// </summary>
        private UmbertoUniversalFloatingLicenseProvider(string licenseParameter) : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName)) { }
        #endregion Common

        /// <summary>
        /// Is used by UmbertoUniversalFloatingLicense to create a floating license request
        /// </summary>
        /// <returns></returns>
        public static UmbertoUniversalFloatingLicenseProvider Create()
        {
            // The setting is read on each call, and each call returns a new provider; staging and
            // production instances differ only in the XML passed.
            return
                Settings.UseStagingServer()
                    ? new UmbertoUniversalFloatingLicenseProvider(LicenseParametersStaging)
                    : new UmbertoUniversalFloatingLicenseProvider(LicenseParameters);
        }
    }
}
