using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

namespace Vellalia.SyntaxEditor
{
	/// <summary>
	/// Builds the filter string for open and save dialogs, with entries joined by a pipe, e.g.
	/// "Text|*.txt|All|*.*".
	/// </summary>
	[TypeConverter(typeof(SettingConverter))]
	public class FileExtensionFilterCollection : List<FileExtensionFilter>
	{
		public string[] ToStringArray()
		{
			string[] aStr = new string[this.Count];
			for (int i = 0; i < this.Count; i++)
			{
				aStr[i] = this[i].ToString();
			}
			return aStr;
		}

		public override string ToString()
		{
			string[] aStr = ToStringArray();
			return String.Join("|", aStr);
		}

		/// <summary>
		/// Reads and writes the collection as the editor's setting holds it: filters separated by
		/// ";;", each a name and its extensions, e.g. "C Files|*.c,*.h" (one filter an extension).
		/// </summary>
		internal sealed class SettingConverter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				var text = value as string;
				if (text == null)
				{
					return base.ConvertFrom(context, culture, value);
				}
				// Mono saves a setting left at its default as a blank value: null takes the default again.
				if (text.Trim().Length == 0)
				{
					return null;
				}
				var filters = new FileExtensionFilterCollection();
				foreach (string entry in text.Split(new[] { ";;" }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] nameAndExtensions = entry.Split('|');
					foreach (string extension in nameAndExtensions.Length > 1 ? nameAndExtensions[1].Split(',') : new string[] { null })
					{
						filters.Add(new FileExtensionFilter(nameAndExtensions[0], extension));
					}
				}
				return filters;
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				var filters = value as FileExtensionFilterCollection;
				if (destinationType == typeof(string) && filters != null)
				{
					return String.Join(";;", filters.ToStringArray());
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
