/*
 * Reads and writes authenticated license files as XML, adding two elements beyond the library
 * format and rejecting a plain license key saved in place of a license file. The file-path
 * ReadLicense turns off the library's IO error handling, so the XML ReadLicense rethrows any parse
 * error back to it; there one generic message is shown and null returned, and the shared flag is
 * restored in finally. WriteLicense emits the same element names the XML reader switches on, so a
 * written license reads back with the same fields, and unset optional fields stay null both ways.
 */
using System;
using System.IO;
using System.Reflection;
using Infralution.Licensing.Forms;
using System.Xml;
using System.Text.RegularExpressions;

namespace Vellalia.Umberto.FloatingLicensing.ExternalReferences
{
    public abstract class VellaliaAuthenticatedLicenseProvider : AuthenticatedLicenseProvider
    {
        protected VellaliaAuthenticatedLicenseProvider(string xmlParameters, string licenseFile) : base(xmlParameters, licenseFile)
        {
        }

        /// <summary>
        /// Get the current application information to send to the server. The default
        /// implementation returns the version number for the executing assembly
        /// </summary>
        public override string GetApplicationData()
        {
            // GetEntryAssembly can return null, for instance when the process was not started from
            // a managed executable, and this library's own assembly is used then.
            Assembly executingAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return executingAssembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Helper method to read the license from the file location
        /// </summary>
        /// <param name="licenseFile"></param>
        /// <returns></returns>
        public override AuthenticatedLicense ReadLicense(string licenseFile)
        {
            // The old value is saved so the caller's setting survives. With false, the inner
            // reader rethrows instead of showing its own message, so only one error is reported,
            // from here.
            bool oldHandleIOExceptions = LicenseUtilities.HandleIOExceptions;
            LicenseUtilities.HandleIOExceptions = false;
            try
            {
                // A missing file is not an error: the method falls through to the final return and
                // yields null without a message.
                if (File.Exists(licenseFile))
                {
                    // check for Licese Key
                    using (StreamReader streamReader = new StreamReader(licenseFile))
                    {
                        // Only the first line is tested. An empty file gives null, IsLicenseKey
                        // then throws, and the catch below reports an invalid file.
                        string content = streamReader.ReadLine();
                        if (IsLicenseKey(content))
                        {
                            ShowError(LicenseResources.ReadErrorTitle, Resources.LicenseAuthenticatedEncryptedLicenseFound);
                            return null;
                        }
                    }

                    // The StreamReader is disposed before the file is opened a second time for XML
                    // parsing.
                    using (var xmlReader = new XmlTextReader(licenseFile))
                    {
                        return ReadLicense(xmlReader);
                    }
                }
            }
            catch (Exception)
            {
                ShowError(LicenseResources.ReadErrorTitle, string.Format(Resources.InvalidLicenseFile));
            }
            finally
            {
                LicenseUtilities.HandleIOExceptions = oldHandleIOExceptions;
            }
            return null;
        }

        /// <summary>
        /// If the content matches with format of license key (XXXX-XXXX-...-XXXX)
        /// </summary>
        /// <param name="text"></param>
        /// <returns>True if its matches with license key or false</returns>
        private static bool IsLicenseKey(string text)
        {
            // The text needs two or more groups of four upper-case hex digits joined by hyphens:
            // "1A2B-3C4D" matches, while "1A2B" (no hyphen) and "1a2b-3c4d" (lower case) do not.
            return Regex.IsMatch(text, "^([0-9A-F]{4}\\-)+[0-9A-F]{4}$");
        }

        /// <summary>
        /// Helper method to read the license from the XML file
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override AuthenticatedLicense ReadLicense(XmlTextReader reader)
        {
            // Every field starts null, so an element missing from the file leaves that constructor
            // argument null.
            string productName = null;
            string encryptedKey = null;
            string computerID = null;
            string authenticationData = null;
            string applicationData = null;
            DateTime? firstAuthenticationDate = null;
            DateTime? expiryDate = null;
            string signature = null;
            string productInfoFromServer = null;
            int? maxAuthentications = null;

            try
            {
                // This throws unless the root element is AuthenticatedLicense. The loop then
                // consumes child elements in any order until the closing tag.
                reader.ReadStartElement("AuthenticatedLicense");
                while (reader.IsStartElement())
                {
                    switch (reader.Name)
                    {
                        case "ProductName":
                            productName = reader.ReadElementString();
                            break;
                        case "EncryptedLicenseKey":
                            encryptedKey = reader.ReadElementString();
                            break;
                        case "ComputerID":
                            computerID = reader.ReadElementString();
                            break;
                        case "AuthenticationData":
                            authenticationData = ReadTextData(reader);
                            break;
                        case "ApplicationData":
                            applicationData = ReadTextData(reader);
                            break;
                        case "FirstAuthenticationDate":
                            // WriteLicense stores dates in the "u" form ending in Z. Parse turns
                            // that into local time, and ToUniversalTime brings it back to UTC.
                            firstAuthenticationDate = DateTime.Parse(reader.ReadElementString()).ToUniversalTime();
                            break;
                        case "ExpiryDate":
                            expiryDate = DateTime.Parse(reader.ReadElementString()).ToUniversalTime();
                            break;
                        case "Signature":
                            signature = reader.ReadElementString();
                            break;
                        case "ProductInfoFromServer":
                            productInfoFromServer = reader.ReadElementString();
                            break;
                        case "MaxAuthentications":
                            string value = reader.ReadElementString();
                            // An empty element leaves the cap null. Text that isn't a whole number
                            // makes Int32.Parse throw into the catch below.
                            if(!String.IsNullOrEmpty(value))
                            {
                                maxAuthentications = Int32.Parse(value);
                            }
                            break;
                        default:
                            // Unknown elements are skipped together with their content, so the
                            // loop moves on to the next sibling.
                            reader.Skip();
                            break;
                    }
                }
                reader.ReadEndElement();
            }
            catch (Exception ex)
            {
                // When this method is called from the file-path ReadLicense, the flag is false and
                // the error goes up to that method's catch.
                if (!LicenseUtilities.HandleIOExceptions)
                {
                    throw;
                }
                string msg = String.Format(LicenseResources.ReadXmlErrorMsg, ex.Message);
                ShowError(LicenseResources.ReadErrorTitle, msg);
            }
            // After a handled error, this still returns a license built from the fields read
            // before the failure.
            return new UmbertoAuthenticatedLicense(productName, encryptedKey, computerID, authenticationData, applicationData, firstAuthenticationDate, expiryDate, signature, productInfoFromServer, maxAuthentications);
        }

        /// <summary>
        /// Write out this license
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="license"></param>
        public override void WriteLicense(XmlTextWriter writer, AuthenticatedLicense license)
        {
            // Other license types fall through to the base writer, so the two extra elements
            // appear only for the subclass.
            if (license is UmbertoAuthenticatedLicense)
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartElement("AuthenticatedLicense");
                // These three elements are written even when their values are null. The optional
                // elements below are omitted when null, and the reader maps a missing element back
                // to null.
                writer.WriteElementString("ProductName", license.ProductName);
                writer.WriteElementString("EncryptedLicenseKey", license.LicenseKey);
                writer.WriteElementString("ComputerID", license.ComputerID);

                if (license.AuthenticationData != null)
                {
                    WriteTextData(writer, "AuthenticationData", license.AuthenticationData);
                }
                if (license.ApplicationData != null)
                {
                    WriteTextData(writer, "ApplicationData", license.ApplicationData);
                }
                if(((UmbertoAuthenticatedLicense)license).FirstAuthenticationDate != null)
                {
                    writer.WriteElementString("FirstAuthenticationDate", license.FirstAuthenticationDate.Value.ToString("u"));
                }
                if (((UmbertoAuthenticatedLicense)license).ExpiryDate != null)
                {
                    writer.WriteElementString("ExpiryDate", license.ExpiryDate.Value.ToString("u"));
                }
                if (((UmbertoAuthenticatedLicense)license).Signature != null)
                {
                    writer.WriteElementString("Signature", license.Signature);
                }
                UmbertoAuthenticatedLicense authlicense = (UmbertoAuthenticatedLicense)license;
                if (authlicense.ProductInfoFromServer != null)
                {
                    writer.WriteElementString("ProductInfoFromServer", authlicense.ProductInfoFromServer);
                }
                if (((UmbertoAuthenticatedLicense)license).MaxAuthentications != null)
                {
                    // The value is written as plain integer text so that Int32.Parse in the reader
                    // can read it back.
                    writer.WriteElementString("MaxAuthentications", authlicense.MaxAuthentications.Value.ToString());
                }

                writer.WriteEndElement();
            }
            else
            {
                base.WriteLicense(writer, license);
            }
            
        }
    }
}
