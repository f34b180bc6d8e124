/*
 * Reads and writes license files as an indented AuthenticatedLicense XML document, and returns the
 * extended license type that also carries server product info and a maximum authentication count.
 * ReadLicense(string) checks the file first: a bare license key on the first line is rejected with
 * an error; otherwise it opens an XML reader and hands it to ReadLicense(XmlTextReader). Around
 * that call it turns off the shared LicenseUtilities.HandleIOExceptions flag so parse errors reach
 * its own catch, and it restores the flag afterwards. WriteLicense emits the same element names
 * the reader switches on and leaves out null fields, so they read back as null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Vellalia.FloatingLicensing.Core.ExternalReferences;
using Infralution.Licensing.Forms;

namespace Vellalia.FloatingLicensing.Core.ExternalReferences
{
	/// <summary>
	/// This class overrides methods of the standard AuthenticatedLicenseProvider
	/// in order to write/read a different license file format.
	/// 
	/// Since all floating licenses are also saved as AuthenticatedLicense,
	/// this class is used to parse those files.
	/// 
	/// </summary>
	public abstract class VellaliaAuthenticatedLicenseProvider : AuthenticatedLicenseProvider
	{
        /// <summary>
        /// Abstract so that each product subclass supplies its own parameter XML and license file
        /// path to the base provider.
        /// </summary>
        protected VellaliaAuthenticatedLicenseProvider(string xmlParameters, string licenseFile)
            : base(xmlParameters, licenseFile) { }

		/// <summary>
		/// Overriden to set the current version as application data to all the license sent
		/// </summary>
		public override string GetApplicationData()
        {
            // The entry assembly is null when called from unmanaged code, so the executing
            // assembly's version is the fallback; the result is a four-part version string such as
            // 1.2.3.3.
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
        }

		/// <summary>
		/// Check whether the given license file is a valid floating license
		/// Returns an VellaliaAuthenticatedLicense instead of an AuthenticatedLicense
		/// </summary>
		public override AuthenticatedLicense ReadLicense(string licenseFile)
		{
			var handleIOExceptions = LicenseUtilities.HandleIOExceptions;
			// With the flag off, ReadLicense(XmlTextReader) rethrows instead of showing its own
			// message, so a bad file yields one InvalidLicenseFile error from the catch below; the
			// saved value is put back in finally.
			LicenseUtilities.HandleIOExceptions = false;
			try
			{
				// A missing file is not treated as an error: control skips to the final return
				// null without showing a message.
				if (File.Exists(licenseFile))
				{
					using (StreamReader rdr = new StreamReader(licenseFile))
					{
						// An empty file gives a null first line, which makes Regex.IsMatch throw
						// and lands in the catch below.
						string firstLine = rdr.ReadLine();
						// A file holding a plain key such as 1A2B-3C4D rather than XML is refused
						// here, and the plain reader is closed before the XML reader opens the
						// file.
						if (IsLicenseKey(firstLine))
						{
							ShowError(LicenseResources.ReadErrorTitle, Resources.LicenseAuthenticatedEncryptedLicenseFound);
							return null;
						}
					}
					using (XmlTextReader reader = new XmlTextReader(licenseFile))
					{
						// A null resolver stops the reader from fetching external DTDs or entities
						// referenced by the file.
						reader.XmlResolver = null;
						return ReadLicense(reader);
					}
				}
			}
			catch (Exception)
			{
				ShowError(LicenseResources.ReadErrorTitle, string.Format(Resources.InvalidLicenseFile));
			}
			finally
			{
				LicenseUtilities.HandleIOExceptions = handleIOExceptions;
			}
			// Reached when the file is missing or any exception was caught, so callers get null
			// rather than a partial license.
			return null;
		}

		private static bool IsLicenseKey(string text)
		{
			// Matches only groups of four uppercase hex digits joined by hyphens, with at least
			// two groups: 1A2B-3C4D passes, while 1a2b-3c4d and 1A2B fail.
			return System.Text.RegularExpressions.Regex.IsMatch(text, @"^([0-9A-F]{4}\-)+[0-9A-F]{4}$");
		}

		/// <summary>
		/// Read license from XML reader.
		/// It adds reading of extra license fields ProductInfoFromServer and MaxAuthentications
		/// </summary>
		public override AuthenticatedLicense ReadLicense(XmlTextReader reader)
		{
			string productName = null;
			string encryptedLicenseKey = null;
			string computerID = null;
			string authenticationData = null;
			string applicationData = null;
			DateTime? firstAuthenticationDate = null;
			DateTime? expiryDate = null;
            string signature = null;
            string productInfoFromServer = null;
            Int32? maxAuthentications = null;
            DateTime? lastAuthenticationDate = null;
            Int32? authenticationCount = null;
			try
			{
				reader.ReadStartElement("AuthenticatedLicense");
				while (reader.IsStartElement())
				{
					switch (reader.Name)
					{
						case "ProductName":
							productName = reader.ReadElementString();
                            break;

                        case "EncryptedLicenseKey":
                            encryptedLicenseKey = reader.ReadElementString();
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
							// WriteLicense stores dates with the u format, which ends in Z; Parse
							// turns that into local time and ToUniversalTime brings it back to
							// UTC.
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
                            var maxAuthsStr = reader.ReadElementString();
                            // An empty element leaves the value null instead of letting int.Parse
                            // throw.
                            if (string.IsNullOrEmpty(maxAuthsStr))
                                break;
                            maxAuthentications = int.Parse(maxAuthsStr);
                            break;

                        case "AuthenticationCount":
                            var authCountStr = reader.ReadElementString();
                            if (string.IsNullOrEmpty(authCountStr))
                                break;
                            authenticationCount = int.Parse(authCountStr);
                            break;

                        case "LastAuthenticationDate":
                            lastAuthenticationDate = DateTime.Parse(reader.ReadElementString()).ToUniversalTime();
                            break;
                        default:
							// Unknown elements are skipped whole, so files with extra tags still
							// load.
							reader.Skip();
							break;
					}
				}
				reader.ReadEndElement();
			}
			catch (Exception ex)
			{
				// Rethrows when the flag is off, as ReadLicense(string) sets it; otherwise the
				// message is shown and a license is still built from whatever fields were read
				// before the failure.
				if (!LicenseUtilities.HandleIOExceptions) throw;
				var errorMsg = string.Format(LicenseResources.ReadXmlErrorMsg, ex.Message);
				ShowError(LicenseResources.ReadErrorTitle, errorMsg);
			}
            return new VellaliaAuthenticatedLicense(productName, encryptedLicenseKey, computerID, authenticationData, applicationData,
                firstAuthenticationDate, expiryDate, signature, productInfoFromServer, maxAuthentications, lastAuthenticationDate, authenticationCount);
		}

		/// <summary>
		/// Write license to an XML document.
		/// It adds writing of extra license fields ProductInfoFromServer and MaxAuthentications
		/// </summary>
		public override void WriteLicense(XmlTextWriter writer, AuthenticatedLicense license)
		{
			// Only the extended type gets this format; any other AuthenticatedLicense is written
			// by the base class.
			VellaliaAuthenticatedLicense vellaliaLic = license as VellaliaAuthenticatedLicense;
			if (vellaliaLic != null)
			{
				writer.Formatting = Formatting.Indented;
				writer.WriteStartElement("AuthenticatedLicense");
				writer.WriteElementString("ProductName", license.ProductName);
                writer.WriteElementString("EncryptedLicenseKey", license.LicenseKey);
				writer.WriteElementString("ComputerID", license.ComputerID);
				if (license.AuthenticationData != null)
				{
					WriteTextData(writer, "AuthenticationData", license.AuthenticationData);
				}
				if (license.AuthenticationCount != null)
				{
					WriteTextData(writer, "AuthenticationCount", license.AuthenticationCount.Value.ToString());
				}
				if (license.ApplicationData != null)
				{
					WriteTextData(writer, "ApplicationData", license.ApplicationData);
				}
				if (license.FirstAuthenticationDate != null)
				{
					// The u format produces sortable text with a trailing Z, which ReadLicense
					// parses back and converts with ToUniversalTime.
					writer.WriteElementString("FirstAuthenticationDate", license.FirstAuthenticationDate.Value.ToString("u"));
				}
				if (license.LastAuthenticationDate != null)
				{
					writer.WriteElementString("LastAuthenticationDate", license.LastAuthenticationDate.Value.ToString("u"));
				}
				if (license.ExpiryDate != null)
				{
					writer.WriteElementString("ExpiryDate", license.ExpiryDate.Value.ToString("u"));
				}
				if (license.Signature != null)
				{
					writer.WriteElementString("Signature", license.Signature);
				}

				if (vellaliaLic.ProductInfoFromServer != null)
				{
					writer.WriteElementString("ProductInfoFromServer", vellaliaLic.ProductInfoFromServer);
				}

				if (vellaliaLic.MaxAuthentications != null)
				{
					writer.WriteElementString("MaxAuthentications", vellaliaLic.MaxAuthentications.Value.ToString());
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
