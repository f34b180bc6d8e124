// Stands in for Infralution.Licensing.Forms.AuthenticatedLicenseProvider (third-party licensing
// library, not served): reads a product's installed licence file and checks it against the keys
// in the product's parameters.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Infralution.Licensing.Forms
{
    /// <summary>
    /// Subclasses give the licence file format (ReadLicense/WriteLicense). A licence counts only
    /// when IsValid: its key is signed by the product key, its fields by the authentication
    /// server's key, it was authenticated for this computer and its expiry date has not passed.
    /// </summary>
    public abstract class AuthenticatedLicenseProvider
    {
        private readonly AuthenticatedLicenseParameters m_Parameters;
        private readonly string m_LicenseFile;

        protected AuthenticatedLicenseProvider(string xmlParameters, string licenseFile)
        {
            m_Parameters = new AuthenticatedLicenseParameters(xmlParameters);
            m_LicenseFile = licenseFile;
        }

        /// <summary>
        /// The installed licence, checked (see its Status), or null when no licence file is installed.
        /// </summary>
        public AuthenticatedLicense GetLicense()
        {
            AuthenticatedLicense license = ReadLicense(m_LicenseFile);
            if (license != null)
            {
                IsValid(license);
            }
            return license;
        }

        /// <summary>
        /// Checks the licence, sets its Status, SerialNo and ProductInfo and tells whether it is valid.
        /// </summary>
        public bool IsValid(AuthenticatedLicense license)
        {
            license.Status = Validate(license);
            return license.Status == AuthenticatedLicenseStatus.Valid;
        }

        private AuthenticatedLicenseStatus Validate(AuthenticatedLicense license)
        {
            EncryptedLicense key = license.ProductName == m_Parameters.ProductName
                ? EncryptedLicense.Decode(license.LicenseKey, m_Parameters.ProductName, m_Parameters.LicenseKeyValue)
                : null;
            if (key == null)
            {
                return AuthenticatedLicenseStatus.InvalidKey;
            }
            license.SetEncryptedLicense(key);
            if (!LicenseUtilities.Verify(m_Parameters.GetServerKeyValue(false), license.GetSignedData(), license.Signature))
            {
                return AuthenticatedLicenseStatus.InvalidSignature;
            }
            if (license.ComputerID != LicenseUtilities.GetComputerID())
            {
                return AuthenticatedLicenseStatus.InvalidComputer;
            }
            if (license.ExpiryDate != null && license.ExpiryDate.Value.ToUniversalTime() < DateTime.UtcNow)
            {
                return AuthenticatedLicenseStatus.Expired;
            }
            return AuthenticatedLicenseStatus.Valid;
        }

        /// <summary>
        /// The application data sent along when a licence is authenticated: the program's version.
        /// </summary>
        public virtual string GetApplicationData()
        {
            return Assembly.GetEntryAssembly()?.GetName().Version.ToString();
        }

        /// <summary>
        /// Reads the licence file; null when there is none or, if IOExceptions are handled, it
        /// cannot be read.
        /// </summary>
        public virtual AuthenticatedLicense ReadLicense(string licenseFile)
        {
            if (!File.Exists(licenseFile))
            {
                return null;
            }
            try
            {
                using (var reader = new XmlTextReader(licenseFile))
                {
                    reader.XmlResolver = null;
                    return ReadLicense(reader);
                }
            }
            catch (Exception ex) when (LicenseUtilities.HandleIOExceptions)
            {
                ShowError(LicenseResources.ReadErrorTitle, string.Format(LicenseResources.ReadXmlErrorMsg, ex.Message));
                return null;
            }
        }

        public abstract AuthenticatedLicense ReadLicense(XmlTextReader reader);

        /// <summary>
        /// Writes the licence's own fields; null ones are left out.
        /// </summary>
        public virtual void WriteLicense(XmlTextWriter writer, AuthenticatedLicense license)
        {
            writer.WriteStartElement("AuthenticatedLicense");
            writer.WriteElementString("ProductName", license.ProductName);
            writer.WriteElementString("EncryptedLicenseKey", license.LicenseKey);
            writer.WriteElementString("ComputerID", license.ComputerID);
            WriteOptional(writer, "AuthenticationData", license.AuthenticationData);
            WriteOptional(writer, "AuthenticationCount", license.AuthenticationCount?.ToString());
            WriteOptional(writer, "ApplicationData", license.ApplicationData);
            WriteOptional(writer, "FirstAuthenticationDate", license.FirstAuthenticationDate?.ToString("u"));
            WriteOptional(writer, "LastAuthenticationDate", license.LastAuthenticationDate?.ToString("u"));
            WriteOptional(writer, "ExpiryDate", license.ExpiryDate?.ToString("u"));
            WriteOptional(writer, "Signature", license.Signature);
            writer.WriteEndElement();
        }

        private void WriteOptional(XmlTextWriter writer, string elementName, string data)
        {
            if (data != null)
            {
                WriteTextData(writer, elementName, data);
            }
        }

        protected string ReadTextData(XmlTextReader reader)
        {
            return reader.ReadElementString();
        }

        protected void WriteTextData(XmlTextWriter writer, string elementName, string data)
        {
            writer.WriteElementString(elementName, data);
        }

        /// <summary>
        /// Reports a licence error; the licence service has no desktop, so it goes to the trace.
        /// </summary>
        protected virtual void ShowError(string title, string message)
        {
            Trace.TraceError("{0}: {1}", title, message);
        }
    }
}
