/*
 * Builds the license provider for one product from a fixed set of authenticated-license parameters
 * and a license file path. Create chooses between a staging-server set and a live-server set by
 * calling Settings.UseStagingServer. The private constructor passes the chosen set, with the
 * resolved full license file path, to the base class. Each set is an XML block with the product
 * name, a public key, design and runtime signatures, authentication limits, the authentication
 * service address and the server's public key.
 */
using Vellalia.Umberto.FloatingLicensing.ExternalReferences;

namespace Vellalia.Umberto.FloatingLicensing.FloatingLicenseProvider
{
    /// <summary>
    /// Floating license provider for the MFCA product, with the same parameters and license file
    /// name as the MFCA provider of the floating licence core.
    /// </summary>
    public class UmbertoMFCAFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        /// <summary>
        /// Parameters for the test server.
        /// </summary>
        private const string LICENSE_PARAMETERS_STAGING = @"<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto MFCA (Floating License)</ProductName><RSAKeyValue><Modulus>3F1pg7WrKIs74uuBH8M16J5608fcJPk/tPfK6P4ZSKmFDJvalemGE/Y/cOgAEOd+tyFXw1SLtRfQ9kv0ngYiUYI6bk5RxhI+CewdsT6KByUYgp2P2E01kqs72ki5k58Qqno81GFheHTJ33qiBDHdHmsTo6+3iSgIGvPILHhKNu0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>P7ngnBKwGL+fuovE2MlCDnNodZKC2UdR2CILRTop2+2wv94ZmoMcdmfuVQi6pE4lo/qvRuh1/KF9f91hSVn84mZe8shzf3kfeAwWsX/C7ToyNkL8Xp+hrzoKzOKrbJrgInoMaiD6vOBUvfbjxp20rHmIt8rgCgZPUFLhS+aBlpU=</DesignSignature><RuntimeSignature>DHQN2tUxFROWSKx+0I8lrk2bkGgr7ZvFEcL8p4wz9CK469FX8M1RM8m2lwn1sCgl7q2qDCEvh2IiTfIuL5uzciq8mqoQLNGaVKH0SPrB8SB2kJi4bFC41tZBEaJcN9B/4qSE5FnwXxmiVvoXaUDbawiB1/Rz2fq1gQUTtIuC0PA=</RuntimeSignature><KeyStrength>27</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>http://staging.licensing.example:6846/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>ikSAOC7mQ8jCfrbtjGLWjXEif2bfYd9tt1S18Y+luHfbOCpCOjy+aZMgTra6RkAiYY7IpJmwQxqWhO7J12pa7Zkgs7hECt9/vt4SSjJDPJdzieg9GwRMjutZUXJ/HRL0JjJ6hYLTOWNlQw3B3JybtJWiBADIs18DyWWuaA5wJ1E=</Modulus><Exponent>AQAB</Exponent></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// Live-server parameters.
        /// </summary>
        private const string LICENSE_PARAMETERS = @"<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto MFCA (Floating License)</ProductName><RSAKeyValue><Modulus>mPYT7hM+73fBM0pFhlZJ4UPCjpQzOefvbP91pHlr/3bG5SCMFGpd7DXUUEdkJETAOZTv8SPwGnsCzwV6N6xcDlfT+lwAGa5rA5jqjqEiwbhP4MiDzp9X94HizwDV1PC3gqILOu7Gqsf4ro1hGbfcu9XyohzCj6en5ENTFEOd7/E=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>BtpGTpuSFGcUjNqoGJ5wVRS7LI35j/Bc+PcGA+s9X+Y7qePrztcup5woZwrLUM/mmhAc+CMovjv80M3NL+4JQA8gOzFvUNjuiLLmygP2kp3DYVnyKMxfMyMt9RrF6ON87szYZ73hWhgFuMzy5NzyLYwoOfqmg7l5Olpc8IrUzMk=</DesignSignature><RuntimeSignature>iYmm1lEph7s9YfBp18f/17a2HdiC/sn2kJHKKEmlaJ7QygxW4lWEmT5+Tidmodersb7gty1F2q0Was2IwLru3YisFUhJAhFOVvYWznyV+FK33acz8RHTMLN051+tkUnShqD7wpmVZohoxMRbNA43gd7ClkOEHAE9j1OBGZpcPRc=</RuntimeSignature><KeyStrength>27</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><AuthenticationPassword /><MaxAuthentications>1</MaxAuthentications><MaxDeauthentications>0</MaxDeauthentications><IncludeFirstAuthenticationDate>False</IncludeFirstAuthenticationDate><IncludeApplicationData>False</IncludeApplicationData><AuthenticationServerURL>https://activation.licensing.example/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>2EaQ2Nzlqxwnmwdm1C0Lq1u/CC+MJ+jk7+nSn4B1VXHpXaATAxBZyyUNF7WQC+NR6vSN7/yrNN8gjUDpK40VLLIWvj1ZtKZmb9f1tttDhTpPhY+R2P/Gv/HZ3e/4MYdzZCVvlVPbPTFsMTAO41alJqwGvAUI6GFrpdnK6CECuBs=</Modulus><Exponent>AQAB</Exponent></ServerRSAKeyValue></AuthenticatedLicenseParameters>";
        /// <summary>
        /// Only the file name; LicenseFileResolver.GetFullLicFileName supplies the full path handed
        /// to the base class.
        /// </summary>
        private const string LicFileName = "Umberto NXT MFCA.lic";

        /// <summary>
        /// Private, so Create is the single way to obtain an instance, and each instance uses one
        /// of the two sets.
        /// </summary>
        private UmbertoMFCAFloatingLicenseProvider(string licenseParameter)
            : base(licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        /// <summary>
        /// Creating the VellaliaAuthenticatedLicenseProvider
        /// </summary>
        public static UmbertoMFCAFloatingLicenseProvider Create()
        {
            // Called anew on each Create, so the result follows the setting as it is at that
            // moment.
            if (Settings.UseStagingServer())
            {
                // The staging set has different keys, signatures and service address from the live
                // set; product name, key strength and authentication limits are the same.
                return new UmbertoMFCAFloatingLicenseProvider(LICENSE_PARAMETERS_STAGING);
            }

            // Chosen whenever the staging setting is off.
            return new UmbertoMFCAFloatingLicenseProvider(LICENSE_PARAMETERS);
        }
    }
}
