/*
 * Loads the assembly's embedded XLIFF string table on first use and keeps it. Ids are localized
 * against that table through the globalization service. The Strings class holds the ids for this
 * assembly's column headers, dialog titles and buttons.
 */
using System;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.UI.Internal
{
  public static class I18N
  {
    public static string StringsXliffResource = "Ixvivex.DomainModel.UI.Internal.Resources.Strings.xlf";
    private static String m_StringsXliff;

    public static string GetStringsXliff()
    {
      // An empty resource string counts as not loaded, so it would be read again on every call.
      if (string.IsNullOrEmpty(m_StringsXliff))
      {
        m_StringsXliff = Utils.GetResourceAsString(StringsXliffResource, typeof(I18N));
      }

      return m_StringsXliff;
    }

    public static string Localize(string id, IGlobalizationService globalizationService)
    {
      // Each id is passed through Utils.CreateTranslateId before the lookup, so callers pass the
      // plain ids from Strings.
      return globalizationService.Manager.LocalizeStringByXml(I18N.GetStringsXliff(), Utils.CreateTranslateId(id));
    }

    // ReSharper disable once InconsistentNaming
    public static class Strings
    {
      public const string PropertyNameColumnHeader = "ixvivex.domainModel.ui.propertyName.columnHeader";
      public const string MessageColumnHeader = "ixvivex.domainModel.ui.message.columnHeader";
      public const string ValidationResultDialogTitle = "ixvivex.domainModel.ui.dialogs.validationResult.title";
      public const string CreateNewDomainInstanceDialogTitle = "ixvivex.domainModel.ui.dialogs.createNewDomainInstance.title";
      public const string CreateButtonText = "ixvivex.domainModel.ui.button.create.text";
      public const string CancelButtonText = "ixvivex.domainModel.ui.button.cancel.text";
    }
  }
}
