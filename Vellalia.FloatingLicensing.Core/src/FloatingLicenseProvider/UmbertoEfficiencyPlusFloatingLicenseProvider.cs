/*
 * Creates the provider for the Umberto Efficiency+ floating license. Create selects the staging or
 * production XML parameter string by asking Settings.UseStagingServer(). It then calls the private
 * constructor, which pairs that string with the resolved path of "Umberto EfficiencyPlus.lic" and
 * hands both to VellaliaAuthenticatedLicenseProvider. No state is held here beyond what the base
 * receives.
 */
using Vellalia.FloatingLicensing.Core.ExternalReferences;

namespace Vellalia.FloatingLicensing.Core.FloatingLicenseProvider
{
    public class UmbertoEfficiencyPlusFloatingLicenseProvider : VellaliaAuthenticatedLicenseProvider
    {
        /// <summary>
        /// Staging parameters. Unlike the Efficiency, LCA and MFCA sets, this XML carries
        /// BlockTerminalServices and DisableExpiredLicenses in place of the authentication-count
        /// elements, and it declares KeyStrength 30.
        /// </summary>
        private const string LicenseParametersStaging = @"<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto Efficiency+ (Floating License)</ProductName><RSAKeyValue><Modulus>zxPsj9fsv1oxfWUM1HnvX/VJAGdcDcloysBuI+4FYa1A+NsJHY8UJi816MRE1Gnn9/qd0+xHbcwrWthEVbcuuW0kAp98AgRfR+hjwnSyKff6GxCeQAe2oaLFd5ZzOreJTEI1y1ALWkcq5oUM1EM/XD45uZg18uwJYajdpeZn17U=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>Qi1A2RrIY+bkte3O6X5CD+RFtZivt2CMt2YNoBalWvonW/6eaKaXO0MLDhlwsJx/9eSG/K3Cn38o9rRUv8Ym4Ul/HuxoltAZOjGCzzjTKynM7AEkn54ir/xSEOUiqpU0cyGBaZrTM7c38pMgp2JFSXJFrMRykQy/eV6e8BwBHiw=</DesignSignature><RuntimeSignature>iH5YCkpj/XoR+Zp5BlffFv+J8t7XQxxrvXLLo5QyHV1ciZ64TKfTIXuFABKoug54QrnQSga5uMcnoH3ms/Jdvf2QF4hSwm5EfbPgEaROioIRM5SiK4pAkGbyA+rxrfERriTK2ufssFPaL7+POJXHtALtkDCexk2XbHyDaSu0umI=</RuntimeSignature><KeyStrength>30</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><BlockTerminalServices>False</BlockTerminalServices><DisableExpiredLicenses>True</DisableExpiredLicenses><AuthenticationServerURL>http://staging.licensing.example:6846/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>xJTx11ZJPvZkcYZtvCC1e+7mXXJma7WpSaoX9QPlO2l7X5FJfw7bFDdbt/7BuqNJ86A/MKzEr0bYP+ldmBUC0jHx+BtM1y5F/70YmMOXnm7h0+fzh/zNuiovGepVYD2Ropk1QeywC/ER7qqARtPTGsRrNfieUJ+YSEGiLNxd6gU=</Modulus><Exponent>AQAB</Exponent></ServerRSAKeyValue></AuthenticatedLicenseParameters>";

        /// <summary>
        /// Production parameters, with the same elements as the staging string but different RSA
        /// values, signatures and authentication server URL.
        /// </summary>
        private const string LicenseParameters = @"<AuthenticatedLicenseParameters><EncryptedLicenseParameters><ProductName>Umberto Efficiency+ (Floating License)</ProductName><RSAKeyValue><Modulus>1s3gB1+xanlj0YPIKMAW3vnLyLvwGWkLCx0MhwfIqqRuBJ6aR2hWu2EioXT7GCIqEirGeqaGDn+qHZKujL1tupYH/ei7x5ViNHNokFVE1l8G0xJi6uNhTy+x6bCnEPWof4DuEk4PcOa3Du/lVHiwqzohVqwNmnBXHjWLleME7mk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>PdVnttveNw7r+8vU/BzDwA/j2+0eOdODZfMwQAX6l89UgNdnw/jGRElFaye2vKzgXd5nNAhU8cRII76z+SxQVTSVUs8gEDrsFTvLof6ccFuXDDyCDoQShBDvavS8CSocHA3v+dJcp0x5uoMUg7RfwVsuQeJfY4uPTRN844P6El8=</DesignSignature><RuntimeSignature>wIF/I/TqR+HyJXslGyvylZFNX06QjfsFK0N+bky+fsluL1rBnBX6i0Kp7uqJ68repPt2mUPTkRM83h6oxmp2MECGjZFHhrREtCOPHAL+5Ry47kQb6JccsaOQJfNN30d8BvxHkA/k3iRWsR5m/cVQUymRh2mnkCgoBX7kAch/zKk=</RuntimeSignature><KeyStrength>30</KeyStrength><ShortSerialNo>False</ShortSerialNo></EncryptedLicenseParameters><BlockTerminalServices>False</BlockTerminalServices><DisableExpiredLicenses>True</DisableExpiredLicenses><AuthenticationServerURL>https://activation.licensing.example/AuthenticationService.asmx</AuthenticationServerURL><ServerRSAKeyValue><Modulus>vTQzRuPvBYMif0wceQ+TD4ovJQZpzFd13ZbhDT+3kexK++mDcujMc7PmKeWeVjYQbw5IkhnvaFqVkw2K5/dQLlQYt23xlXcUJqn+5EqTuGG8BuQF33pON4aiG+XI86szkiNoZs2KRqa5q/KrX6fB5M72bfokXwsIKzzh5c4C93k=</Modulus><Exponent>AQAB</Exponent></ServerRSAKeyValue></AuthenticatedLicenseParameters>";

        /// <summary>
        /// Unlike the other three providers, this file name has no "NXT" in it, so a maintainer
        /// renaming files must not assume a shared pattern.
        /// </summary>
        private const string LicFileName = "Umberto EfficiencyPlus.lic";


        /// <summary>
        /// Private, so the only way to get an instance is Create; GetFullLicFileName runs each time
        /// an instance is constructed.
        /// </summary>
        private UmbertoEfficiencyPlusFloatingLicenseProvider(string licenseParameter) : base(
            licenseParameter, LicenseFileResolver.GetFullLicFileName(LicFileName))
        {
        }

        public static UmbertoEfficiencyPlusFloatingLicenseProvider Create()
        {
            // True selects the staging XML and false selects production, and a new provider is
            // returned in either case.
            if (Settings.UseStagingServer())
            {
                return new UmbertoEfficiencyPlusFloatingLicenseProvider(LicenseParametersStaging);
            }

            return new UmbertoEfficiencyPlusFloatingLicenseProvider(LicenseParameters);
        }
    }
}
