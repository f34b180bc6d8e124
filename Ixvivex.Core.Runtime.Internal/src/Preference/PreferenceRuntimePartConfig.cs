/*
 * Holds an id, category and keyword lists, and a name and description for a preference part. It
 * reads and writes the id as an XML attribute and the categories and keywords as repeated child
 * elements, through virtual hooks that subclasses can override.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Ixvivex.Core.Runtime.Internal.Preference
{
	public class PreferenceRuntimePartConfig
	{
		private string m_Id;
		private string[] m_Categories;
		private string[] m_Keywords;
		public const string CategoryXmlElementName = "category";
		public const string KeywordXmlElementName = "keyword";
		public const string NameXmlElementName = "name";
		public const string DescriptionXmlElementName = "description";
		private string m_Name = string.Empty;
		private string m_Description = string.Empty;

		public PreferenceRuntimePartConfig() { }

		/// <summary>
		/// Rejects a null or empty id; the parameterless constructor leaves Id null until
		/// ReadXmlAttributes sets it.
		/// </summary>
		public PreferenceRuntimePartConfig(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentException("Id cannot be null or empty", "id");
			}
			m_Id = id;
		}

		public string Id { get { return m_Id; } }
		/// <summary>
		/// A null array is replaced by an empty one so callers and WriteXmlElements can enumerate
		/// it without null checks.
		/// </summary>
		public string[] Categories
		{
			get
			{
				if (m_Categories == null)
				{
					m_Categories = new string[] { };
				}
				return m_Categories;
			}
		}
		public string[] Keywords
		{
			get
			{
				if (m_Keywords == null)
				{
					m_Keywords = new string[] { };
				}
				return m_Keywords;
			}
		}

		public string Name
		{
			get { return m_Name; }
			internal set { m_Name = value; }
		}
		public string Description
		{
			get { return m_Description; }
			internal set { m_Description = value; }
		}
		protected virtual void ReadXmlElements(XmlReader reader)
		{
			var discoveredElements = new List<string>();
			// Categories must come before keywords. For example,
			// <category>a</category><category>b</category><keyword>k</keyword> yields Categories
			// {a, b} and Keywords {k}, but a keyword first leaves Categories empty.
			while (reader.IsStartElement(CategoryXmlElementName))
			{
				discoveredElements.Add(reader.ReadElementContentAsString());
			}
			m_Categories = discoveredElements.ToArray();
			discoveredElements.Clear();
			while (reader.IsStartElement(KeywordXmlElementName))
			{
				discoveredElements.Add(reader.ReadElementContentAsString());
			}
			m_Keywords = discoveredElements.ToArray();
		}
		protected virtual void ReadXmlAttributes(XmlReader reader)
		{
			// GetAttribute returns null when the attribute is absent, so Id can end up null here.
			m_Id = reader.GetAttribute("id");
		}

		protected virtual void WriteXmlAttributes(XmlWriter writer)
		{
			writer.WriteAttributeString("id", Id);
		}

		protected virtual void WriteXmlElements(XmlWriter writer)
		{
			foreach (var category in Categories)
			{
				// Categories are written before keywords, in the order ReadXmlElements expects.
				writer.WriteElementString(CategoryXmlElementName, "http://schemas.example/release/0.3/schemas/Bundle.xsd", category);
			}
			foreach (var keyword in Keywords)
			{
				writer.WriteElementString(KeywordXmlElementName, "http://schemas.example/release/0.3/schemas/Bundle.xsd", keyword);
			}
		}
	}
}
