/*
 * Builds the license provider for the universal product's floating licenses, choosing between two
 * parameter sets when it is created. Create asks Settings whether the staging server is configured
 * and passes the matching XML to the private constructor. The constructor hands that XML and the
 * resolved license file path to the base provider. Both XML strings share the product name, key
 * strength and all authentication limits and flags. They differ only in key values, signatures and
 * the authentication server address, so a change to any shared setting must be made in both.
 */
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;

namespace Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider
{
    public class UmbertoUniversalFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        /// <summary>
        /// Selected only when the UseStagingServer appSetting parses as true. The outer element
        /// carries the authentication settings and the server key, and the inner
        /// EncryptedLicenseParameters element carries the product keys and signatures. The literal
        /// is verbatim, so its line breaks and indentation are part of the string passed to the
        /// base class.
        /// </summary>
        private const string LICENSE_PARAMETERS_STAGING = @"<AuthenticatedLicenseParameters>
                                                            <EncryptedLicenseParameters>
                                                                <ProductName>Umberto Universal (Floating License)</ProductName>
                                                                <ProductPassword>YOUR_PRODUCT_PASSWORD</ProductPassword>
                                                                <RSAKeyValue>
                                                                    <Modulus>STAGING_RSA_MODULUS</Modulus>
                                                                    <Exponent>AQAB</Exponent>
                                                                    <P>STAGING_RSA_P</P>
                                                                    <Q>STAGING_RSA_Q</Q>
                                                                    <DP>STAGING_RSA_DP</DP>
                                                                    <DQ>STAGING_RSA_DQ</DQ>
                                                                    <InverseQ>STAGING_RSA_INVERSEQ</InverseQ>
                                                                    <D>STAGING_RSA_D</D>
                                                                </RSAKeyValue>
                                                                <DesignSignature>STAGING_DESIGN_SIGNATURE</DesignSignature>
                                                                <RuntimeSignature>STAGING_RUNTIME_SIGNATURE</RuntimeSignature>
                                                                <KeyStrength>10</KeyStrength>
                                                                <ShortSerialNo>False</ShortSerialNo>
                                                            </EncryptedLicenseParameters>
                                                            <AuthenticationPassword/>
                                                            <MaxAuthentications>1</MaxAuthentications>
                                                            <MaxDeauthentications>0</MaxDeauthentications>
                                                            <IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate>
                                                            <IncludeApplicationData>False</IncludeApplicationData>
                                                            <AuthenticationServerURL>http://license-staging.example:6846/AuthenticationService.asmx</AuthenticationServerURL>
                                                            <ServerRSAKeyValue>
                                                                <Modulus>STAGING_SERVER_RSA_MODULUS</Modulus>
                                                                <Exponent>AQAB</Exponent>
                                                                <P>STAGING_SERVER_RSA_P</P>
                                                                <Q>STAGING_SERVER_RSA_Q</Q>
                                                                <DP>STAGING_SERVER_RSA_DP</DP>
                                                                <DQ>STAGING_SERVER_RSA_DQ</DQ>
                                                                <InverseQ>STAGING_SERVER_RSA_INVERSEQ</InverseQ>
                                                                <D>STAGING_SERVER_RSA_D</D>
                                                            </ServerRSAKeyValue>
                                                         </AuthenticatedLicenseParameters>";

        /// <summary>
        /// Used whenever the staging setting is missing, unparsable or false. It has the same
        /// layout and the same limits and flags as the staging string; only key values, signatures
        /// and the authentication server address differ.
        /// </summary>
        private const string LICENSE_PARAMETERS = @"<AuthenticatedLicenseParameters>
                                                            <EncryptedLicenseParameters>
                                                                <ProductName>Umberto Universal (Floating License)</ProductName>
                                                                <ProductPassword>YOUR_PRODUCT_PASSWORD</ProductPassword>
                                                                <RSAKeyValue>
                                                                    <Modulus>YOUR_RSA_MODULUS</Modulus>
                                                                    <Exponent>AQAB</Exponent>
                                                                    <P>YOUR_RSA_P</P>
                                                                    <Q>YOUR_RSA_Q</Q>
                                                                    <DP>YOUR_RSA_DP</DP>
                                                                    <DQ>YOUR_RSA_DQ</DQ>
                                                                    <InverseQ>YOUR_RSA_INVERSEQ</InverseQ>
                                                                    <D>YOUR_RSA_D</D>
                                                                </RSAKeyValue>
                                                                <DesignSignature>YOUR_DESIGN_SIGNATURE</DesignSignature>
                                                                <RuntimeSignature>YOUR_RUNTIME_SIGNATURE</RuntimeSignature>
                                                                <KeyStrength>10</KeyStrength>
                                                                <ShortSerialNo>False</ShortSerialNo>
                                                            </EncryptedLicenseParameters>
                                                            <AuthenticationPassword/>
                                                            <MaxAuthentications>1</MaxAuthentications>
                                                            <MaxDeauthentications>0</MaxDeauthentications>
                                                            <IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate>
                                                            <IncludeApplicationData>False</IncludeApplicationData>
                                                            <AuthenticationServerURL>https://activation.vendor.example/AuthenticationService.asmx</AuthenticationServerURL>
                                                            <ServerRSAKeyValue>
                                                                <Modulus>YOUR_SERVER_RSA_MODULUS</Modulus>
                                                                <Exponent>AQAB</Exponent>
                                                                <P>YOUR_SERVER_RSA_P</P>
                                                                <Q>YOUR_SERVER_RSA_Q</Q>
                                                                <DP>YOUR_SERVER_RSA_DP</DP>
                                                                <DQ>YOUR_SERVER_RSA_DQ</DQ>
                                                                <InverseQ>YOUR_SERVER_RSA_INVERSEQ</InverseQ>
                                                                <D>YOUR_SERVER_RSA_D</D>
                                                            </ServerRSAKeyValue>
                                                         </AuthenticatedLicenseParameters>";

        /// <summary>
        /// Only the file name. LicenseFileResolver places it under the shared application data
        /// folder in a subfolder named after this assembly's major file version, so major version
        /// 10 gives a path ending in 10\Umberto NXT Universal.lic.
        /// </summary>
        private const string LicFileName = "Umberto NXT Universal.lic";

        /// <summary>
        /// Private, so Create is the only way to get an instance. The license file path is resolved
        /// in the initializer before the base constructor runs. The resolver caches its folder on
        /// first use, so the folder stays fixed for the process.
        /// </summary>
        private UmbertoUniversalFloatingLicenseProvider(string licenseParameter)
            : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        /// <summary>
        /// Settings is consulted on every call and nothing here caches the choice, so each provider
        /// gets the parameters matching the setting at the time it is created.
        /// </summary>
        public static UmbertoUniversalFloatingLicenseProvider Create()
        {
            if (Settings.UseStagingServer())
            {
                return new UmbertoUniversalFloatingLicenseProvider(LICENSE_PARAMETERS_STAGING);
            }
            
            return new UmbertoUniversalFloatingLicenseProvider(LICENSE_PARAMETERS);
        }
    }
}
