using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Vellalia.Common;
using Infralution.Licensing.Forms;

namespace Vellalia.Windows.Forms
{
    /// <summary>
    /// Object for checking vellalia license for control.
    /// </summary>
    public class ControlLicenseProvider : EncryptedLicenseProvider
    {
        #region Constants and Fields

        private const string ConstLicenseParameters = "<LicenseParameters><RSAKeyValue><Modulus>vkoga8NMIsJ1xGsasSw6ZqQKeZSJmRniTcbt3yx77PeQl0vsuJ7JqAN2dZPo+JtJag/RZ+mYeYmZUTNjPRpImxBrP6SfPXemXM5cn30tdGWlp7aNNdCGJUy7rWUZuMzYJBG36MbgwrzXMnUXbEzXSFuYSIKfPMx3criwdXj4WWc=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue><DesignSignature>dYS5+N/NrMFv9twcFHbX+M1sv6edTpbmqdnhgaMghrH0xhMOB0nf1NCHgXNEGUlIyP+un0pilZLrS74AqD1DAbqiStVulWdJlWbPdVF5VYHu9yGh+lbn5puNRrD8g8tuMn6tyDZwzI7SqzpHYpvsCyGXGlzgOhxUMg0Ib/wqd+s=</DesignSignature><RuntimeSignature>uzQlceaozoaT9g+QVGUSW11O/Wyf880Od0ZQ9xpsimo15F1bPoZ13zPfRFs5EuD4OdpMHjDQIi+W3ePIkJnhxXnFubufdM0qXstHlLtJRFiM/EZuANFxShBk54LRZw5vIRr/Ew7bkLRBJi2a3x5ntmNwAZlRUmUBAxp6PZvB8V4=</RuntimeSignature><KeyStrength>7</KeyStrength></LicenseParameters>";

        private static string _localFileName = String.Empty;
        private static bool _licenseChecked;
        private static LicenseContext _designContext;

        private const string ConstLicensePath = @"vellalia Hamburg\Licenses";


        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlLicenseProvider"/> class.
        /// </summary>
        public ControlLicenseProvider() : base(ConstLicenseParameters,(String.Empty))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlLicenseProvider"/> class.
        /// </summary>
        /// <param name="xmlParameters">The XML parameters, see <see cref="EncryptedLicenseProvider.XmlParameters"/>.</param>
        /// <param name="licenseFile">The license file, see <see cref="EncryptedLicenseProvider.LicenseFile"/>.</param>
        private ControlLicenseProvider(string xmlParameters, String licenseFile) : base(xmlParameters, licenseFile)
        {
        }
        #endregion

        #region Public Static methods

        /// <summary>
        /// Verifies that the designated control is licensed. 
        /// </summary>
        /// <param name="controlType">
        /// The control type.
        /// </param>
        /// <param name="control">
        /// The control.
        /// </param>
        public static void CheckLicense(Type controlType, object control)
        {
            _localFileName = String.Format("{0}.lic", controlType.FullName);
            
            if (MandatoryOrTemporaryProfileHelper.IsMandatoryOrTemporary)
            {
                LicenseUtilities.UseMachineKeyStore = true;
            }

            var license = (License) null;
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Designtime)
            {
                var provider = new ControlLicenseProvider(ConstLicenseParameters, _localFileName);

                // Design time only requires the license be valid once per context (we need to start a new context if user upgrades license in same design session)
                if (!LicenseManager.IsValid(controlType, control, out license) && !ReferenceEquals(_designContext, LicenseManager.CurrentContext))
                {
                    license = new EncryptedLicenseInstallForm().ShowDialog(provider, null, controlType.FullName);

                    // error if not licensed
                    if (license == null)
                    {
                        throw new LicenseException(controlType);
                    }

                    _designContext = LicenseManager.CurrentContext;
                }
            }
            else if (!_licenseChecked && !LicenseManager.IsValid(controlType, control, out license))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    LicenseManager.CurrentContext.GetSavedLicenseKey(controlType, assembly);
                }

                if (!LicenseManager.IsValid(controlType, control, out license))
                {
                    throw new LicenseException(controlType,
                                               control,
                                               String.Format("This application was created using an unlicensed version of {0}",
                                                             controlType));
                }
            }

            _localFileName = String.Empty;
            _licenseChecked = true;
        }

        #endregion
     
        #region Private methods

        /// <summary>
        /// Returns the license directory below the CommonApplicationData folder.
        /// </summary>
        /// <returns>The license directory.</returns>
        private string GetLicenseDirectory()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ConstLicensePath);
        }
        #endregion
        #region Event Overrides

        /// <summary>
        /// Gets the path where the license file is located. The file lies in the license directory and is named
        /// after <see cref="EncryptedLicenseProvider.LicenseFile"/>, the checked control type or "License.lic".
        /// </summary>
        protected override string GetLicenseFilePath()
        {
            return Path.Combine(GetLicenseDirectory(), String.IsNullOrEmpty(this.LicenseFile) ? string.IsNullOrEmpty(_localFileName) ?  "License.lic" : _localFileName : LicenseFile);
        }

        #endregion
    }
}
