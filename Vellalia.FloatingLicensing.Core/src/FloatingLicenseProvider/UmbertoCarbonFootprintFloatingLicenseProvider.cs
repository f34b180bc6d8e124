/*
 * Provides the fixed license configuration for a single floating-license product and creates a
 * provider from it. Two XML parameter sets are built into the class: one points at a staging
 * authentication server and the other at the production server. They share the product name, key
 * strength 10, serial format and authentication limits, and differ in the product modulus, both
 * signatures, the server URL and the server key block. Create asks Settings.UseStagingServer which
 * set to use and hands it to the private constructor. The constructor adds the resolved license
 * file path and forwards both values to VellaliaAuthenticatedLicenseProvider.
 */
using Vellalia.FloatingLicensing.Core.ExternalReferences;

namespace Vellalia.FloatingLicensing.Core.FloatingLicenseProvider
{
    /// <summary>
    /// Declares no instance state or overrides, so everything specific to this product is carried
    /// by the chosen XML string and the license file path given to the base class.
    /// </summary>
    public class UmbertoCarbonFootprintFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        //
        //  Contains the license provider data
        //
        const string LicenseParametersStaging =
            "<AuthenticatedLicenseParameters>" +
            "<EncryptedLicenseParameters>" +
            "<ProductName>Umberto CO2 (Floating License)</ProductName>" +
            "<RSAKeyValue>" +
            "<Modulus>wHRi4FmUBdTJi8cNj0Cgw38UBgSvT01yr5emtJXz8+0RKR8vcOVdLWIHds9VbYeiew2p/mT3Od3NRZEhE3SMuVndAO4T95j+Q8Hzq4YDVAUj8GldOxujOvfjiJIJut9gwNNaz77E/RyufFj/cZbIqKTre1iWrtIxeN6v5YfqaSM=</Modulus>" +
            "<Exponent>AQAB</Exponent>" +
            "</RSAKeyValue>" +
            "<DesignSignature>nAU3VSrPvENZT6o1JFFQ7BXnxbvvUKKvnkDh9N5pEtWNq7/FuYhLIKcRMD9ecJWELZTa76H9lH/nr4Y7/171ve2JQBzpjM0uPILbTkiyGdc6QjaOaBjuCsngIpoUV7hPEE6CBxffDySDJmps3axYBt+HysFJbwgunWBf3QYxWm0=</DesignSignature>" +
            "<RuntimeSignature>Xzg2Uqq+ISAaRbRg9leEzbFZ/+sdAl08GwJPo/tX/vHuanrhNfPWs8WfSjwm/FGpnu/594G8H+wWzeSmYzh4Hz/fXTmBqzDslo7UqoKjkEGQgkGdT4HvT+qaYQs30YKrGaYqO/ATVZGIQRAQHVcB/9tSvHjbJr12qQes+VUdMv4=</RuntimeSignature>" +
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
            "<Modulus>sHv8AJW3g9+c5mxOQ4GxuZEx/S/g1r4E4oVZ8ecwEjf2/TkaPfMdNzhZr5pzbBpGWAB/hvyJ6cjn9OxivmhePdVIbw9wrjjaEQd0PvHTgv+vissGaxbNNlwZBHC9f7RwFLdtCBvcW4zdj6tXK9Djy1T91w7leY5ITXbOhaB/AH8=</Modulus>" +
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
            "<ProductName>Umberto CO2 (Floating License)</ProductName>" +
            "<RSAKeyValue>" +
            "<Modulus>yWO7nfoW+04dfdY2TVZDtL/ZrJwdQ2mTcKmG7BV+k9e9s5Yv1UXkDgA6i4xq7GGoRalCfMp+Wtom27PqcdkMrFPscotLc7vAMBagjgt2HM+fwANjyzqLqjJCWSkPECOpB6BAOkQBK3uQF6heoVitz/dQ5jgGGJTnht0XtRRdUWc=</Modulus>" +
            "<Exponent>AQAB</Exponent>" +
            "</RSAKeyValue>" +
            "<DesignSignature>bABSMOpAyv+l4nPiE96MwGJXcvgXge3vDs61jDFjSzYQtf7R4g46hB2XDAbeeAVMA9db7VKsg25FNcUwSSMZeQB4//gJLgF27oq2oMl6bJRkNhN+bX6FSc4eG4GeUu+KF4ZzEpFDEKzpfdPnN/sNpNHHdUVWu1HmrjERpPbICFk=</DesignSignature>" +
            "<RuntimeSignature>FwTK/SlICNvh2Za9Z2t1bJWxbjjgaT6IrFHgDG9ZwMqoCbroU4D0yC67+gRuGf6qcZIyoYvGI9wDfuIVCB2kBUnss19fRG39brYAtc3KcPaCV4OhVcFi1R7vKlT/ISru802sZ1Dy6SF1S6kGfphkEcORhCY59/8Ctn5S4ODenB8=</RuntimeSignature>" +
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
            "<Modulus>pw97XpMIe6C764mY8ji+1oIlW56zaEMiBeKxtQ50iyYAu7w5xhp+juWWOmm/n9HrmIln/zsXBf4vBLW54axM8PWVtNgXonkbFCZjFN2BBKBADFH8eiB3vaAbWJPFDPO9MfOhS1YgnhNmsbOUI0UL9/WJBK6bZSkZzNjyrsWFhPk=</Modulus>" +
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
        /// Private by default, which makes Create the only way to construct the class from outside.
        /// The license file name is written here as a string literal and resolved to a full path,
        /// so one file serves both staging and production.
        /// </summary>
        UmbertoCarbonFootprintFloatingLicenseProvider(string licenseParameter) : base(licenseParameter, LicenseFileResolver.GetFullLicFileName("Umberto NXT CO2.lic"))
        {
        }

        /// <summary>
        /// Returns a fresh provider each time it is called. The environment is decided only at the
        /// moment of the call.
        /// </summary>
        public static UmbertoCarbonFootprintFloatingLicenseProvider Create()
        {
            // True selects the staging set, which targets an HTTP endpoint on port 6846 instead of
            // the HTTPS production URL.
            if (Settings.UseStagingServer())
            {
                // The staging and production strings duplicate every shared element, so an edit
                // to, for example, MaxAuthentications must be applied to both constants.
                return new UmbertoCarbonFootprintFloatingLicenseProvider(LicenseParametersStaging);
            }
            // Any result other than true from the setting ends up here and uses the production
            // parameters.
            return new UmbertoCarbonFootprintFloatingLicenseProvider(LicenseParameters);
        }

        /// <summary>
        /// Holds the same text as the literal passed in the constructor, so renaming the license
        /// file means changing both places.
        /// </summary>
        const string LicFileName = "Umberto NXT CO2.lic";
    }
}
