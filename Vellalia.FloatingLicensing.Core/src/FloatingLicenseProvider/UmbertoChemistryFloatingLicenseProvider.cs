/*
 * Holds the fixed license configuration for one floating-license product and constructs a provider
 * from it. Two XML parameter sets are embedded: a staging set that targets a staging
 * authentication server and a production set. Apart from the product modulus, the two signatures,
 * the server URL and the server key block, they carry identical values, including key strength 10
 * and the authentication limits. Create checks Settings.UseStagingServer to choose a set and
 * passes it to the private constructor. The constructor combines it with the resolved license file
 * path and delegates to VellaliaAuthenticatedLicenseProvider.
 */
using Vellalia.FloatingLicensing.Core.ExternalReferences;

namespace Vellalia.FloatingLicensing.Core.FloatingLicenseProvider
{
    /// <summary>
    /// Adds no members beyond the constants, the constructor and the factory, so what sets this
    /// product apart is only the data handed to the base constructor.
    /// </summary>
    public class UmbertoChemistryFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        //
        //  Contains the license provider data
        //
        const string LicenseParametersStaging =
            "<AuthenticatedLicenseParameters>" +
            "<EncryptedLicenseParameters>" +
            "<ProductName>Umberto Chemistry (Floating License)</ProductName>" +
            "<RSAKeyValue>" +
            "<Modulus>rvt2a3cgBvyEHDAKR601JrhQB6jaLShmxpyHiXrM5vFaxXGw62WR5rHS5wcs1XPaL6G35Ts18ui+UTEUWglDKl9tEhU+fqxhnOFFYBZCg8XvVlnX4AOUN87AJbX78mshImmpid6byUhAjJRhCZzEZz6ney8UVlFdEwKz+OcA6c8=</Modulus>" +
            "<Exponent>AQAB</Exponent>" +
            "</RSAKeyValue>" +
            "<DesignSignature>TiYUWBfLLXXpmhERj0OQ3spxSAhK9xEeJEeEhexoKBcK/yA6d9En1KNfiFAzBlRKStpbgp72zqZqx2DVII+GQtUGy/Arz7hQ1OFlOLe2RPFTN+vfWhGi7saPoz69/VoAu2rUILFi3y/vtCtnWGvIdFCGFL/VfaIw5XA7b1JM3xs=</DesignSignature>" +
            "<RuntimeSignature>lcpGNK6BtfxX8nqsGHbRtgtWTtTGIP/Cnv8WHvyq1Q/KHWMPtRvfH05PPjTv03lz18B/nFKbO9EXS1uRUvws5Y9igDjACY1sSMqJVdI4PFvry5INyYW7ruJpFBbmFNCRyxROxfJIy9ij/jQ26Xj4U5oPMb47Cfa/B93JjVut3hw=</RuntimeSignature>" +
            "<KeyStrength>10</KeyStrength>" +
            "<ShortSerialNo>False</ShortSerialNo>" +
            "</EncryptedLicenseParameters>" +
            "<AuthenticationPassword />" +
            "<MaxAuthentications>1</MaxAuthentications>" +
            "<MaxDeauthentications>0</MaxDeauthentications>" +
            "<IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate>" +
            "<IncludeApplicationData>False</IncludeApplicationData>" +
            "<AuthenticationServerURL>http://staging-license.example:6846/AuthenticationService.asmx</AuthenticationServerURL>" +
            "<ServerRSAKeyValue>" +
            "<Modulus>3RB4CWoY5L+2QE7l8lG5KY0BtnDhfmSKi96viBy9nJRxxxDDnWdnciwhEWZreH7rHuV0JJr0w7KYShZX6sMTXwZUueRcaRR5LsfrhRkIfFzGl3S8v80/7GTj3ZYQJCZjfKOF1m6acnH3U9bYLkGSjBkxmKrIEA1gDPkC3/BzKqk=</Modulus>" +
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
            "<ProductName>Umberto Chemistry (Floating License)</ProductName>" +
            "<RSAKeyValue>" +
            "<Modulus>sawIUVwrgr8oGJsxhYnR6+fRXUsxzBza9I5vuxlW9IC/Tjtkqm8/m3y0PlPcvTYWZkunKNs4xUodbguTM9Vd1DGXTLryRKZ7sqrxY/8XiQrmk73OoAWpl766I9RkcWVulFy4QBstnZJenBKJGCKhgvufWxcLkHpVhBy28+9ktYM=</Modulus>" +
            "<Exponent>AQAB</Exponent>" +
            "</RSAKeyValue>" +
            "<DesignSignature>b09WYqoGord5r8590+uP+IN5nLy714fYcP0pSgi5TvLchXoADdH5BMuwlAk/Rdr6Ua+DM0wsoTiS7e/UZDCgIgLCkMM9cfBB/XaEwQAkEwir8ACavGrDDfMurE3+UVgaiNsHM2U3nWtqoou4dv61SizZ8Tn0jYdDS7YB9zx3MJI=</DesignSignature>" +
            "<RuntimeSignature>IQnVqCRrkrEJqqkX5mEPXA85cNvNTQ2T7lj0TlHHlWa/z1Y1QCJalObJIMO8stOGEJec1HuLjUn3XJwDMOc81RYHtCgVItL7lHmcMpmEzymjD/mu2tv6VzD+EYxJ37AoZcRxFxp7LOyiPs1bk72OkR+zUECEFXE1HMVjGQMSIVY=</RuntimeSignature>" +
            "<KeyStrength>10</KeyStrength>" +
            "<ShortSerialNo>False</ShortSerialNo>" +
            "</EncryptedLicenseParameters>" +
            "<AuthenticationPassword />" +
            "<MaxAuthentications>1</MaxAuthentications>" +
            "<MaxDeauthentications>0</MaxDeauthentications>" +
            "<IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate>" +
            "<IncludeApplicationData>False</IncludeApplicationData>" +
            "<AuthenticationServerURL>https://activation.example/AuthenticationService.asmx</AuthenticationServerURL>" +
            "<ServerRSAKeyValue>" +
            "<Modulus>zbh1myq2ErQJGvD1btGCzx8w4gKGZa7Er/An7hBdGOdsHXh/My0GDMNGCfena+3zY0qvlzqprnXB1YSNvSkbfr8pbgSGb35qIrKzsVSOUihiRnVGQlQdXaTTuZuRZFBd2kl7yEe9Z8F8u32yS25noO46lUki12VGP/tJZaNLENs=</Modulus>" +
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
        /// No access modifier makes this constructor private, so outside code must go through
        /// Create. LicFileName is resolved to a full path here, and that same path is used
        /// whichever parameter set is passed in.
        /// </summary>
        UmbertoChemistryFloatingLicenseProvider(string licenseParameter) : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        /// <summary>
        /// Creates a new instance on each call without caching. The staging or production choice is
        /// fixed by the setting's value at that moment.
        /// </summary>
        public static UmbertoChemistryFloatingLicenseProvider Create()
        {
            // When the setting is true, the staging set is used, which connects over plain HTTP on
            // port 6846 rather than the HTTPS production address.
            if (Settings.UseStagingServer())
            {
                // The shared values are repeated in both XML constants, so changing something like
                // KeyStrength in one string without the other would make staging and production
                // behave differently.
                return new UmbertoChemistryFloatingLicenseProvider(LicenseParametersStaging);
            }
            // This is the fallback for every result other than true, and it selects the production
            // parameters.
            return new UmbertoChemistryFloatingLicenseProvider(LicenseParameters);
        }

        /// <summary>
        /// Only the bare file name. The constructor passes it through
        /// LicenseFileResolver.GetFullLicFileName, and because it is a constant it may be declared
        /// below that use.
        /// </summary>
        const string LicFileName = "Umberto NXT Chemistry.lic";
    }
}
