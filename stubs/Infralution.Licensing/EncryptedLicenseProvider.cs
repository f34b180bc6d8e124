// Stands in for Infralution.Licensing.Forms.EncryptedLicenseProvider (third-party licensing library,
// not served): a component LicenseProvider that accepts only licence keys signed by the product key
// in its parameters.
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace Infralution.Licensing.Forms
{
    /// <summary>
    /// At design time the key is read from the licence file and saved into the licence context, so
    /// that it is compiled into the application; at run time it comes from the keys saved there.
    /// </summary>
    public class EncryptedLicenseProvider : LicenseProvider
    {
        private readonly string m_ProductName;
        private readonly string m_KeyValue;

        public EncryptedLicenseProvider(string xmlParameters, string licenseFile)
        {
            XmlParameters = xmlParameters;
            LicenseFile = licenseFile;
            var document = new XmlDocument();
            document.LoadXml(xmlParameters);
            m_ProductName = document.SelectSingleNode("//ProductName")?.InnerText;
            m_KeyValue = LicenseUtilities.GetRsaKeyValue(document.SelectSingleNode("//RSAKeyValue"), false);
        }

        public string XmlParameters { get; private set; }

        public string LicenseFile { get; private set; }

        protected virtual string GetLicenseFilePath()
        {
            return LicenseFile;
        }

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            bool designTime = context.UsageMode == LicenseUsageMode.Designtime;
            string key = designTime ? ReadLicenseKey() : context.GetSavedLicenseKey(type, null);
            EncryptedLicense license = ValidateLicenseKey(key);
            if (license == null)
            {
                if (allowExceptions)
                {
                    throw new LicenseException(type, instance);
                }
                return null;
            }
            if (designTime)
            {
                context.SetSavedLicenseKey(type, key);
            }
            return license;
        }

        internal EncryptedLicense ValidateLicenseKey(string key)
        {
            return EncryptedLicense.Decode(key, m_ProductName, m_KeyValue);
        }

        private string ReadLicenseKey()
        {
            string path = GetLicenseFilePath();
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        internal void InstallLicenseKey(string key)
        {
            string path = Path.GetFullPath(GetLicenseFilePath());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, key);
        }
    }
}
