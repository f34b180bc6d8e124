/*
 * Builds the license provider for one product from a fixed set of authenticated-license parameters
 * and a license file path. Create picks the parameter set for the staging server or for the live
 * server according to Settings.UseStagingServer. The private constructor passes that set, together
 * with the resolved full license file path, to the base class. Each set is an XML block with the
 * product name, a public key, design and runtime signatures, authentication limits, the address of
 * the authentication service and the server's key.
 */
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;

namespace Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider
{
    /// <summary>
    /// Floating license provider for the Efficiency product, with the same parameters and license file
    /// name as the Efficiency provider of the floating licence core.
    /// </summary>
    public class UmbertoEfficiencyFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        /// <summary>
        /// Parameters for the test server.
        /// </summary>
        private const string LICENSE_PARAMETERS_STAGING = @"<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto Efficiency (Floating License)</ProductName><RSAKeyValue><Modulus>3UX4s0z7GLYCmuG8U94lrFM9Yzyy3ZtJoly+IGVLJN9McWG7OXHIKeR4l3uMF2FRa5rmWBDpxt6uxkFzNA1z6MIN15MSWg4Bc23cYMUyKagJwkTW196IzoZBXQ5ymKQmzCKdO41L0R8xC8C+X/UbjDAkrKWcA4GJMPXrKnnPDps=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>NZ5Om4WQulO555TGhRCtXTpttTECEz4lXNOLgbxGATtt0784iSBl0ZfOhKnxGuAJ8PRwBIQ+8vz/lOr0+jOAwUkLMduG7PG3YpgK4c14dcPs9U3tpLhz8jHODkyJItgrUnJhVQBMGglYFLiJng5R7PMAbTb1UC3G2qsjPze1Ma4=</DesignSignature><RuntimeSignature>073znjCIqrk1DTHX4rTNkKJv8DLZ6/klejlNjHITSR506eQUZ5H2kqIsudeo3SgX6NTDRA69zg1crMnx5Yw3W3eN/mGMoHFA51sUEJ4zhZcftABD0tNuosVpPV8H6bnqDJrh8koc3/8uredppMS/kOV2p62uJpjtJgdbsy4LW8A=</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>http://staging.licensing.example:6846/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>nNaOOYwCpUc1cox6ovZ4YNXBSvD41ZUsxYpimYQs41dN5pBWRqcq1aKqGw985MlfhU4XHd9Ez40wjoLjJzjZl3mX4O0xRxq+tOU3SBYa7iOdEywOGNfATbQCZce88wrEDD5KHuN5uLrprsGbBoq3JqfB1/ODqLV5GmF2X6mKFyE=</Modulus><Exponent>AQAB</Exponent><P>SERVER_KEY_P_PLACEHOLDER</P><Q>SERVER_KEY_Q_PLACEHOLDER</Q><DP>SERVER_KEY_DP_PLACEHOLDER</DP><DQ>SERVER_KEY_DQ_PLACEHOLDER</DQ><InverseQ>SERVER_KEY_INVERSEQ_PLACEHOLDER</InverseQ><D>SERVER_KEY_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// Live-server parameters.
        /// </summary>
        private const string LICENSE_PARAMETERS = @"<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto Efficiency (Floating License)</ProductName><RSAKeyValue><Modulus>5KLSSWSSDPuWTWEZWFeLse76yJn7oyYQO16GlQqKk8J3rXCiPGkLhEcvhXEef+1nvbucLtzPdJeTgAj0gd2smWW8rKxD66GUQ4LzDhxxlcD33P9vIyIwqYs3cqx2rO9bD7dwTpDnl1hzzU/iGvtAWsivcdNX3K/ckV49m9qcQfs=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>1xKrrpexcQxSdOFDrcIF1W2UPpbogbMDG8MSmiGuo2DJjVhz2nL2VbJ/S5Iohrndsop6/eSRWurR7HKxvBozKUInsWd7FBCJJURFJJE3RKp54U+IEcB5S4hiP90X1iGF3J0QtLu3le6J3pcTDOok9vM0of81PsnIUsPDvOwBkwo=</DesignSignature><RuntimeSignature>UMp6zjo0mO63jAMqvREbi7DglaSquSa90Y+r3utxl/MME0hgmD2GsH6tpOPnzsNqM9BAk25dSdnEq+F++QFbw0t+7/Vzbe5tdEbpMoudl1B9jV+76KSNRzSvsW5P2/q9wnwreeCiOWCe4+RRtTBYBHus3P/uUWfAPG8LwDQurh4=</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>https://activation.licensing.example/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>szx5bk7aBSKWo5q8PQkO7pU0WZ4X+ODwQYhFeE/Axq5BLa16KICup8w/fTPuZdmO2hSs+x1D374cgl25NaTXWHAhjadQmFZX1WqRHf16TEdWh5nSbhsostMYYO4HaJmFKm7QDl68jgdg/3WdfjSdjHi+Z3UMxvWoePPfhpxdDVE=</Modulus><Exponent>AQAB</Exponent><P>SERVER_KEY_P_PLACEHOLDER</P><Q>SERVER_KEY_Q_PLACEHOLDER</Q><DP>SERVER_KEY_DP_PLACEHOLDER</DP><DQ>SERVER_KEY_DQ_PLACEHOLDER</DQ><InverseQ>SERVER_KEY_INVERSEQ_PLACEHOLDER</InverseQ><D>SERVER_KEY_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// Only the file name; LicenseFileResolver.GetFullLicFileName turns it into the full path
        /// that the base class receives.
        /// </summary>
        private const string LicFileName = "Umberto NXT Efficiency.lic";

        /// <summary>
        /// Private, so Create is the only way to get an instance, and every instance carries one of
        /// the two parameter sets.
        /// </summary>
        private UmbertoEfficiencyFloatingLicenseProvider(string licenseParameter)
            : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        /// <summary>
        /// Creating the VellaliaAuthenticatedLicenseProvider
        /// </summary>
        public static UmbertoEfficiencyFloatingLicenseProvider Create()
        {
            // Queried on each Create call, so the chosen set follows the setting at that moment
            // rather than being fixed once.
            if (Settings.UseStagingServer())
            {
                // The staging set differs from the live set in its keys, signatures and service
                // address; the product name and authentication limits are the same.
                return new UmbertoEfficiencyFloatingLicenseProvider(LICENSE_PARAMETERS_STAGING);
            }

            // Used whenever the staging setting is off.
            return new UmbertoEfficiencyFloatingLicenseProvider(LICENSE_PARAMETERS);
        }
    }
}
