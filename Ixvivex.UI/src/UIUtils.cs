using System;
using System.ComponentModel;
using System.Globalization;

namespace Ixvivex.UI
{
	/// <summary>
	/// A static class holding utility methods to work with the user interface.
	/// </summary>
	public static class UIUtils
	{
		/// <summary>
		/// Gets the name of the resource for the specified sub-namespace and the resource file name.
		/// </summary>
		/// <param name="resourceFile">Resource file name.</param>
		/// <returns>The complete resource name.</returns>
		public static string GetResourceName(string resourceFile)
		{
			return GetResourceName("Resources", resourceFile);
		}

		/// <summary>
		/// Gets the name of the resource for the specified sub-namespace and the resource file name.
		/// </summary>
		/// <param name="schemaFile">The schema file.</param>
		/// <returns>The complete resource name.</returns>
		public static string GetSchemaResourceName(string schemaFile)
		{
			return GetResourceName("Schemas", schemaFile);
		}

		/// <summary>
		/// Gets the name of the resource for the specified sub-namespace and the resource file name.
		/// </summary>
		/// <param name="subNamespace">Sub-name space of the resources.</param>
		/// <param name="resourceFile">Resource file name.</param>
		/// <returns>The complete resource name.</returns>
		public static string GetResourceName([Localizable(false)]string subNamespace, string resourceFile)
		{
			// For example, GetResourceName("a.png") gives "Ixvivex.UI.Resources.a.png".
			return String.Format("{0}.{1}.{2}", typeof(UIUtils).Namespace, subNamespace, resourceFile);
		}

		public static String AsHexadecimal(this System.Drawing.Color color)
		{
			// Eight uppercase digits in AARRGGBB order. For example, opaque red gives "FFFF0000".
			return String.Format("{0:X8}", color.ToArgb());
		}

		public static System.Drawing.Color FromHexadecimal(this String hexValue)
		{
			// Null gives white instead of throwing.
			if (hexValue == null)
				return System.Drawing.Color.White;

			if (hexValue.Length != 8)
				throw new ArgumentException(
					String.Format("Failed to parse color (the hex value '{0}' does not have the required string length of 8).", hexValue),
					"hexValue");

			int alpha = 255;
			int red = 255;
			int green = 255;
			int blue = 255;

			// A component that fails to parse leaves itself and every later component at 255. For
			// example, "80ZZ0000" gives alpha 128 with red, green and blue 255.
			try
			{
				alpha = int.Parse(hexValue.Substring(0, 2), NumberStyles.HexNumber);
				red = int.Parse(hexValue.Substring(2, 2), NumberStyles.HexNumber);
				green = int.Parse(hexValue.Substring(4, 2), NumberStyles.HexNumber);
				blue = int.Parse(hexValue.Substring(6, 2), NumberStyles.HexNumber);
			}
			catch
			{}

			// Reverses AsHexadecimal: "FFFF0000" gives opaque red.
			return System.Drawing.Color.FromArgb(alpha, red, green, blue);
		}
	}
}
