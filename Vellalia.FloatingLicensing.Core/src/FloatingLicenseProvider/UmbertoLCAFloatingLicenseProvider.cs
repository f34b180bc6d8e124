/*
 * Supplies the license provider for the Umberto LCA floating license. Two XML parameter sets are
 * embedded as constants, one for staging and one for production. Create chooses between them
 * through Settings.UseStagingServer() and calls the private constructor. The constructor forwards
 * the chosen XML and the full path of the LCA .lic file to VellaliaAuthenticatedLicenseProvider,
 * which does all further work.
 */
using Vellalia.FloatingLicensing.Core.ExternalReferences;

namespace Vellalia.FloatingLicensing.Core.FloatingLicenseProvider
{
    /// <summary>
    /// Differs from the sibling providers only in its constants: the product name in the XML, the
    /// key material and the .lic file name.
    /// </summary>
    public class UmbertoLCAFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        /// <summary>
        /// Staging parameters for LCA. They share KeyStrength 10, MaxAuthentications 1 and
        /// MaxDeauthentications 0 with the production string, but use separate RSA modulus,
        /// signatures, server key and server URL.
        /// </summary>
        private const string LicenseParametersStaging = @"<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto LCA (Floating License)</ProductName><RSAKeyValue><Modulus>v+9t/lg+3y7yWqiDZNunW3x7f6MdHz6gm/Gwtqp9/O7OeBiSEDg0F8eHPHgQofvqazFvW1zKvJwMCycNUKPpjl1EvF5gaX7UB7Y0te0i/KdS8/0Rtc0Ngr7BYIXp11povE0hcziaWV3bAl67w5Qnxrz4PmErqMNQUMDYSDR4o9k=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>LvaDD+jSp/wvAUoJWtLEoe38PldRtBHAudhztGjFHMSmYprXZIzBAd579XJkEdRrvS8qJlp++m1RhflJpvU8BvI0CyUVzaniDvJr+x0wBQ2fN8fUpcJ3sVUEY0bdPuh9lJkYCvLeOYGSVqH+SaXEdUjI9vTiCmLYDmiC0+Sb4wo=</DesignSignature><RuntimeSignature>BrHcawxHc/afcxEVXDlvUM+hCCN/HFXzYmrbgCi7mcfuidzXjqEPlfrLtAR5WQQ1l6jMOB/rMtbiF6aYdfqwV5NB1XW1movH+63nVTN9efDVM3I5f93COyI7gdcmRuScuEvfHM24V/iEcPKkeJJdhgC9UGIJR/VeXi+SZ8CnfWA=</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>http://staging.licensing.example:6846/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>kiam7nZChmtpPbBhPu2cvnQL3GHS9vmM8cla4kGdNcynhIK8Hq4PZOe4pvW3cAqlNbDfC7E3gictEFsaMSLUHPpyUrHlWt1WPEerXovixmjIZ8kq/ozIThKzP+d/biWodFpvUuNr+8jfRBQDYgqFBprp2NfEuWAXF1V8uG5VBpE=</Modulus><Exponent>AQAB</Exponent><P>SERVER_KEY_P_PLACEHOLDER</P><Q>SERVER_KEY_Q_PLACEHOLDER</Q><DP>SERVER_KEY_DP_PLACEHOLDER</DP><DQ>SERVER_KEY_DQ_PLACEHOLDER</DQ><InverseQ>SERVER_KEY_INVERSEQ_PLACEHOLDER</InverseQ><D>SERVER_KEY_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";

        /// <summary>
        /// Production parameter set, used when the staging setting is false; the XML text is passed
        /// to the base as written, so any edit must keep it well-formed.
        /// </summary>
        private const string LicenseParameters = @"<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto LCA (Floating License)</ProductName><RSAKeyValue><Modulus>rgDzFCBIOd7cCkmRzM8iwf2yQCdsu4KtYKL3kmHuXeqZa+z2GBtlqguI7Pr0NibvExK0bp90Wyo5o0L0Ugk2lDmeEkZC0jOH8LNjIT4DxqgulUnrVQcwOZD2k43ipRoGM5T5kJbYpWq2thWLctMn4jGDhEZvatAipqzVOT8T8rM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>GIlTSK1dx8qlpQV2FuzxWSCKgLC4KsKSZUFD7lZjkj/NZyelfXzT2T/rYaAvH+L3iDmq+BneBPjIzYdgcf6kH0OnfkjnEoTefaj+66qfjqEQtdmJwsvhWeWkISSfOmh8Ffh2nWd9Pqew+n9GTn+gM2o7dAHoZ4Let/lH+PnbxuY=</DesignSignature><RuntimeSignature>C+OgiLeev/EG51VEo0/sDI3YFmira8jMdk06Vm7kAwqvVYXGIkPhD90QsVg/TijkjCz18AHnpXi42VQKJkYAlsHQ4t3pJbBZ7BS4XE5eTwgtPKfeaOcVynxaMUUxUeGZW56jV1xbQLPFEk+tHioWnT71Cd2hxsi+UrgxG2yyhRM=</RuntimeSignature><KeyStrength>10</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>https://activation.licensing.example/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>tEBWPTMrPF9UDi/BhVLB7dP3hkQ8hQZ6nZSufjVyx0ZWocdseZ6wQLrZGuBzHNS+xVcdGGOD88BQe+5dYEaxYdoidwB20Ju5jTSx5NPkiOD1K8QlG/lFmuS35i3ghKZ7t+cYaZsQ1bdOaayQBoBIw8tfLL84HSE8WdRS/HH7oK8=</Modulus><Exponent>AQAB</Exponent><P>SERVER_KEY_P_PLACEHOLDER</P><Q>SERVER_KEY_Q_PLACEHOLDER</Q><DP>SERVER_KEY_DP_PLACEHOLDER</DP><DQ>SERVER_KEY_DQ_PLACEHOLDER</DQ><InverseQ>SERVER_KEY_INVERSEQ_PLACEHOLDER</InverseQ><D>SERVER_KEY_D_PLACEHOLDER</D></ServerRSAKeyValue></AuthenticatedLicenseParameters>";

        /// <summary>
        /// One name serves both modes; resolution to a full path is left to
        /// LicenseFileResolver.GetFullLicFileName.
        /// </summary>
        private const string LicFileName = "Umberto NXT LCA.lic";


        /// <summary>
        /// The path is resolved here, before the base constructor runs, so the base receives an
        /// already complete file name.
        /// </summary>
        private UmbertoLCAFloatingLicenseProvider(string licenseParameter) : base(
            licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        /// <summary>
        /// Factory for the provider; it returns a fresh instance on every call rather than caching
        /// one.
        /// </summary>
        public static UmbertoLCAFloatingLicenseProvider Create()
        {
            // Read on every call, so one process can create both staging and production providers
            // if the setting changes between calls.
            if (Settings.UseStagingServer())
            {
                return new UmbertoLCAFloatingLicenseProvider(LicenseParametersStaging);
            }

            return new UmbertoLCAFloatingLicenseProvider(LicenseParameters);
        }
    }
}
