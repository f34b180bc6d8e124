// Stands in for Infralution.Licensing.Forms.AuthenticatedLicenseParameters (third-party licensing
// library, not served): a product's parameter XML as its provider reads it.
using System.Xml;

namespace Infralution.Licensing.Forms
{
    /// <summary>
    /// The parts of the parameter XML that the checks use: the product name, the product key that
    /// licence keys are checked against (RSAKeyValue) and the authentication server's key that
    /// licence signatures are checked against (ServerRSAKeyValue). The other elements are not read.
    /// </summary>
    public class AuthenticatedLicenseParameters
    {
        private readonly XmlNode m_ServerKey;

        internal AuthenticatedLicenseParameters(string xmlParameters)
        {
            var document = new XmlDocument();
            document.LoadXml(xmlParameters);
            ProductName = document.SelectSingleNode("//ProductName")?.InnerText;
            LicenseKeyValue = LicenseUtilities.GetRsaKeyValue(document.SelectSingleNode("//RSAKeyValue"), false);
            m_ServerKey = document.SelectSingleNode("//ServerRSAKeyValue");
        }

        public string ProductName { get; private set; }

        internal string LicenseKeyValue { get; private set; }

        internal string GetServerKeyValue(bool includePrivateParameters)
        {
            return LicenseUtilities.GetRsaKeyValue(m_ServerKey, includePrivateParameters);
        }
    }
}
