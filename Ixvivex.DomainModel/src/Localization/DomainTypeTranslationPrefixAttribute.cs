/*
 * Lets one interface set the prefix that LocalizationUtils.GetPropertyTranslateId puts in front of
 * its property translate ids, replacing the prefix guessed from the lowercased namespace and type
 * name. Only one may be applied, and derived interfaces do not inherit it.
 */
using System;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.Localization
{
   /// <summary>
   /// Used to override the guessed domain type name prefix.
   /// </summary>
   [AttributeUsage(AttributeTargets.Interface,
                   AllowMultiple = false,
                   Inherited = false)]
   public sealed class DomainTypeTranslationPrefixAttribute : Attribute
   {
      #region Data

      private readonly string m_TranslationPrefix;

      #endregion

      #region Construction

      public DomainTypeTranslationPrefixAttribute([NotNull] string translationPrefix)
      {
         m_TranslationPrefix = translationPrefix;
      }

      #endregion

      #region Properties

      [NotNull]
      public string TranslationPrefix
      {
         get { return m_TranslationPrefix; }
      }

      #endregion
   }
}
