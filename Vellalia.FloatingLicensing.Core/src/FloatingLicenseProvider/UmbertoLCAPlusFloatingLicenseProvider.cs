/*
 * Supplies the provider for one floating-license product, built with either staging or production
 * license parameters. Create is the only way to get an instance: it asks Settings.UseStagingServer
 * which parameter XML to use, and the private constructor pairs that XML with the resolved path of
 * a fixed license file name. File reading, writing and application data come from
 * VellaliaAuthenticatedLicenseProvider.
 */
using Vellalia.FloatingLicensing.Core.ExternalReferences;


namespace Vellalia.FloatingLicensing.Core.FloatingLicenseProvider
{
    /// <summary>
    /// Adds no behavior of its own; it only fixes the parameters and the file name handed to the
    /// base provider.
    /// </summary>
    public class UmbertoLCAPlusFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        #region Staging license

        /// <summary>
        /// Parameter XML used when the staging switch is on. It differs from the production block
        /// in its public keys, signatures and authentication server address, and keeps the same
        /// product name, a key strength of 30 and the same expired-license setting.
        /// </summary>
        private const string LicenseParametersStaging =
            "<AuthenticatedLicenseParameters><EncryptedLicenseParameters>" +
            "<ProductName>Umberto LCA+ (Floating License)</ProductName>" +
            "<RSAKeyValue><Modulus>10Ew8Z0hYJFwiCwG7XSfnwLYrI5zTrke73R2pbVwlRDZaIqu0YU++JZS6qE/tK2Aq2I/PoYx4MJ1q/I9Al0YFSh3RgS3DexkSCL0ecWhsuZvfgY0XnXiajkft3NjKxYsLtCqCPfEpLqq3y1M8wwpzNK1w7SseDXCNj2MPd1iZRk=</Modulus>" +
            "<Exponent>AQAB</Exponent></RSAKeyValue>" +
            "<DesignSignature>07czjZJgs609+58K5CMqqZXe3khMvFNYZukk2msdjSpU/rvep2qYrlJmQh69dLRLsfIbwFquD8RqmrHNgjH1VC81jkkd2RsGn2Y9w2NZVtxp5535syWNZpEXJ7uxRof9qNuLooeMPZt3nVL+eYZZwvYKmssJi7TpmwBYaBoFU+o=</DesignSignature>" +
            "<RuntimeSignature>UAT+Iptpe6er0HearTmw0n/imD6UtEgk4lEa0bdU3olKwy6z5iaNJzTTB4NipEMY5gzAJtgUP2fgXtvbHN7kA0rU9E8THT4x3C9O/XBiR5QNqvjW4+B/amjUqwPMliOmruCjPwokfZe24V2ZYdBiF3W58E+ahT7PZSUTy6oDANk=</RuntimeSignature>" +
            "<KeyStrength>30</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters>" +
            "<BlockTerminalServices>False</BlockTerminalServices>" +
            "<DisableExpiredLicenses>True</DisableExpiredLicenses>" +
            "<AuthenticationServerURL>http://staging.licensing.example:6846/AuthenticationService.asmx</AuthenticationServerURL>" +
            "<ServerRSAKeyValue><Modulus>qMboaaio8hvBrNzc4RN4wrKKVUGHpC/7bcFGo9uqjeb+ap3XnOZqz6CmTkjoiOUv7ss8yGtUWsv8vQlaFPIE6Ax5JpSbL25rAlMru7ad/EEQu9zzEf5jLIWNI+Epj1dTr9eCyk2LBT0WGrD1BFDg9Re/eFiw1DMiy8u7ZEZY7X0=</Modulus>" +
            "<Exponent>AQAB</Exponent></ServerRSAKeyValue></AuthenticatedLicenseParameters>";

        #endregion Staging license
        #region Production license

        /// <summary>
        /// Production parameter XML, chosen whenever Settings.UseStagingServer returns false; like
        /// the staging block, it sets DisableExpiredLicenses to True and BlockTerminalServices to
        /// False.
        /// </summary>
        private const string LicenseParameters =
            "<AuthenticatedLicenseParameters><EncryptedLicenseParameters>" +
            "<ProductName>Umberto LCA+ (Floating License)</ProductName>" +
            "<RSAKeyValue><Modulus>tyocSsYHXRbnN2uj2zRqfh1WDy+7jdXVtxKL9dR29DP75HEL7h7Oum1nlzzKUJJAl0EihA2uG7qMd02p1wZLEhiCK9jniB98QMfoDSLV9AdR7yfjbQ38WRHWlHsmnev7oEi9WJ9OeBSnKzJsFQqqmJ9aE4IpovAOAhvZrsJGozU=</Modulus>" +
            "<Exponent>AQAB</Exponent></RSAKeyValue>" +
            "<DesignSignature>i4f7ESz674d+XNoFJsnxuZ2vFrs0T4j2GorumO2BXsFQze8oZS7Skd6lB+AZFYHLjB/B4ou+07/oZ3hgGjA61u0T0LPtSCvdHmQJcjpCyNuAlOISYxaBXgR2k4tyRtxQgyJAfEPUcIcmAtm+m2euvjMUtS4PsZjq7qRSfgKfskA=</DesignSignature>" +
            "<RuntimeSignature>bVjguQ+8n4G7SgXpgBwwuIqXM4We//k+4xO0NLqBEGlIcxVmSsZkf2x+YGNZnikttiQ8dEu0pMW9vyR4l9+wUObtIfGRHG1hvIq3YrGDE0r2yhE2wnTO0WypwMAL9Bt0TaAstxRDGUlMNEmlRuhB6VF+As9xGNoCpTeHudPbpMk=</RuntimeSignature>" +
            "<KeyStrength>30</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters>" +
            "<BlockTerminalServices>False</BlockTerminalServices>" +
            "<DisableExpiredLicenses>True</DisableExpiredLicenses>" +
            "<AuthenticationServerURL>https://activation.licensing.example/AuthenticationService.asmx</AuthenticationServerURL>" +
            "<ServerRSAKeyValue><Modulus>qMJpZydJ6jkqaGhnmjABpGJzTBptX0/gBgHIjYAG5fPUa6GhCyLWA9twtVYI+dXYtYC9LLHQJI3VQ7Cp5Ej+UHNky2vz/Or5ly7efT2f3GMNAotZIg2S739IIOQkxra3B5G+rsFEuRGZD3n3hMBaFh12082I1o9Qn/GBF7YO170=</Modulus>" +
            "<Exponent>AQAB</Exponent></ServerRSAKeyValue></AuthenticatedLicenseParameters>";

        #endregion Production license
        #region Common

        /// <summary>
        /// The name of the file containing the licence
        /// </summary>
        private const string LicFileName = "Umberto LCAPlus.lic";

        /// <summary>
        /// Private so that instances come only from Create; the fixed file name goes through
        /// LicenseFileResolver.GetFullLicFileName before it reaches the base constructor.
        /// </summary>
        private UmbertoLCAPlusFloatingLicenseProvider(string licenseParameter) : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName)) { }

        /// <summary>
        /// Is used by UmbertoLCAPlusFloatingLicense to create a floating license request
        /// </summary>
        /// <returns></returns>
        public static UmbertoLCAPlusFloatingLicenseProvider Create()
            {
                // The setting is queried on every call, and each call builds a new provider.
                return Settings.UseStagingServer() ?
                    new UmbertoLCAPlusFloatingLicenseProvider(LicenseParametersStaging) :
                    new UmbertoLCAPlusFloatingLicenseProvider(LicenseParameters);
            }
        #endregion Common
    }
}
