/*
 * Holds one news entry's version number, page URL, language and code, and reads or writes them as
 * XML attributes. WriteXml emits a single NewsVersion element, while ReadXml expects that element
 * inside an outer NewsVersion element, which it also consumes.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;

namespace Vellalia.Updater
{
	public class NewsVersion : IXmlSerializable
	{
		private int m_Version;
		private string m_NewsUrl;
		private CultureInfo m_Language;
		private string m_Code;

		public NewsVersion()
		{ }

		public NewsVersion(int version, string newsPageUrl, CultureInfo language, string code)
		{
			m_Version = version;
			m_NewsUrl = newsPageUrl;
			m_Language = language;
			m_Code = code;
		}

		public int Version
		{
			get { return m_Version; }
			set { m_Version = value; }
		}

		public string NewsUrl
		{
			get { return m_NewsUrl; }
			set { m_NewsUrl = value; }
		}

		public CultureInfo Language
		{
			get { return m_Language; }
			set { m_Language = value; }
		}

		public string Code
		{
			get { return m_Code; }
			set { m_Code = value; }
		}

		#region IXmlSerializable Members
		public XmlSchema GetSchema()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void ReadXml(XmlReader reader)
		{
			// Consumes the outer wrapper; MoveToContent then lands on the inner element whose
			// attributes are read.
			reader.ReadStartElement("NewsVersion");
			reader.MoveToContent();
			// A missing Language or Version attribute throws ArgumentNullException, and a
			// non-numeric Version throws FormatException.
			m_Language = CultureInfo.GetCultureInfo(reader.GetAttribute("Language"));
			m_NewsUrl = reader.GetAttribute("NewsUrl");
			m_Code = reader.GetAttribute("Code");
			m_Version = int.Parse(reader.GetAttribute("Version"));
			// Both branches consume the inner element; the non-empty branch requires it to have no
			// child elements before its end tag.
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement();
			}
			else
			{
				reader.ReadStartElement();
				reader.ReadEndElement();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("NewsVersion");
			// Only the two-letter language is kept, so en-US is written as en and read back as the
			// neutral culture en.
			writer.WriteAttributeString("Language", Language.TwoLetterISOLanguageName);
			writer.WriteAttributeString("NewsUrl", NewsUrl);
			writer.WriteAttributeString("Version", Version.ToString());
			writer.WriteAttributeString("Code", Code);
			writer.WriteEndElement();
		}

		#endregion
	}
}
