/*
 * Translates a string id by reading the XLIFF strings resource embedded in this assembly and
 * asking the globalization manager for the entry in the current UI culture, or en-US when
 * localization is turned off.
 */
using System;
using System.Globalization;
using System.IO;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Navigator.Internal
{
	internal static class I18N
	{
		#region Const

		public const string StringsResource = @"Ixvivex.UI.Navigator.Internal.Resources.Strings.xlf";
		public const string DefaultLocale = @"en-US";

		#endregion

		[NotNull]
		public static string GetTranslatedString([NotNull] string id, [NotNull] IGlobalizationService globalizationService)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new StringArgumentException("id");
			}
			if (globalizationService == null)
			{
				throw new ArgumentNullException("globalizationService");
			}

			// Ids already starting with "{translate" are used as they are; any other id is first
			// wrapped by Utils.CreateTranslateId.
			string translateId = id.StartsWith(@"{translate") ? id : Utils.CreateTranslateId(id);
			// The resource is read again on every call; if it is absent the method falls through
			// and returns an empty string.
			using (Stream stream = typeof(I18N).Assembly.GetManifestResourceStream(StringsResource))
			{
				if (stream != null)
				{
					using (var reader = new StreamReader(stream))
					{
						string xliffString = reader.ReadToEnd();
						string locale = globalizationService.Manager.Localize
							? CultureInfo.CurrentUICulture.Name
							: DefaultLocale;
						return globalizationService.Manager.LocalizeStringByXml(xliffString, translateId, locale);
					}
				}
			}
			return string.Empty;
		}
	}
}
