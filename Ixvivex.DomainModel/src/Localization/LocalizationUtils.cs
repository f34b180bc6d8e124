/*
 * Builds translate ids for the properties of domain interfaces and resolves them against an XLIFF
 * document embedded in the interface's assembly. A lookup first picks an id: the caller's text if
 * it starts with "{translate", otherwise "<prefix>.<lowercased property>.<entry kind>" passed
 * through Utils.CreateTranslateId. The prefix comes from DomainTypeTranslationPrefixAttribute or
 * is guessed from the namespace and type name. The globalization manager then localizes that id
 * against the resource text. If that yields nothing, the caller's text is returned, or an empty
 * string. The resource is located and read again on every lookup, and nothing is cached here.
 */
using System;
using Ixvivex.Core.Utilities;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;

namespace Ixvivex.DomainModel.Localization
{
   /// <summary>
   /// Helper class for localization of domain properties.
   /// </summary>
   /// <remarks>
   /// Resource files are expected as follows:
   /// 1. Embedded in the assembly of the domain type.
   /// 2. As .xlf files (XML Localization Interchange File Format v1.0).
   /// 3. Named by <see cref="DomainPropertiesResourceAttribute"/>, otherwise located in the folder Resources of the project as Properties.xlf.
   /// </remarks>
   public static class LocalizationUtils
   {
      /// <summary>
      /// Each suffix is the last segment of a composed id, and each of the three public getters
      /// passes one of them. They are not lowercased, so "propertyName" keeps its capital N.
      /// </summary>
      public const string PropertyNameSuffix = "propertyName";
      public const string PropertyDescriptionSuffix = "description";
      public const string PropertyCategorySuffix = "category";
      /// <summary>
      /// A text starting with this marker is treated as a ready translate id rather than as plain
      /// fallback text.
      /// </summary>
      public const string TranslatePrefix = "{translate";

      #region Translation

      /// <summary>
      /// Works as an extension method on string, and gives false for both null and empty input.
      /// </summary>
      [NotNull]
      public static bool StartsWithTranslatePrefix([NotNull] this string str)
      {
         return !string.IsNullOrEmpty(str) && str.StartsWith(TranslatePrefix);
      }

      [NotNull]
      public static string GetLocalizedPropertyName([NotNull] string propertyName,
                                                    [CanBeNull] string translateId,
                                                    [NotNull] Type domainType,
                                                    [NotNull] IGlobalizationService globalizationService)
      {
         return GetLocalizedPropertyEntry(propertyName, translateId, domainType, globalizationService, PropertyNameSuffix);
      }

      [NotNull]
      public static string GetLocalizedPropertyCategory([NotNull] string propertyName,
                                                        [CanBeNull] string translateId,
                                                        [NotNull] Type domainType,
                                                        [NotNull] IGlobalizationService globalizationService)
      {
         return GetLocalizedPropertyEntry(propertyName, translateId, domainType, globalizationService, PropertyCategorySuffix);
      }

      [NotNull]
      public static string GetLocalizedPropertyDescription([NotNull] string propertyName,
                                                           [CanBeNull] string translateId,
                                                           [NotNull] Type domainType,
                                                           [NotNull] IGlobalizationService globalizationService)
      {
         return GetLocalizedPropertyEntry(propertyName, translateId, domainType, globalizationService, PropertyDescriptionSuffix);
      }

      [NotNull]
      public static string GetLocalizedPropertyEntry([NotNull] string propertyName,
                                                     [CanBeNull] string translateId,
                                                     [NotNull] Type domainType,
                                                     [NotNull] IGlobalizationService globalizationService,
                                                     [NotNull] string entryType)
      {
         // Example: translateId "Total amount", property "Total", interface IOrder in namespace
         // Shop.Model, entry "propertyName". The id is built from
         // "shop.model.order.total.propertyName"; if no translation exists, "Total amount" is
         // returned; had translateId been null, the result would be an empty string.
         return GetLocalizedPropertyEntryForTranslateId(GetTranslateId(translateId, propertyName, domainType, entryType), domainType, globalizationService) ?? translateId ?? string.Empty;
      }

      [NotNull]
      private static string GetTranslateId([CanBeNull] string translateId,
                                           [NotNull] string propertyName,
                                           [NotNull] Type domainType,
                                           [NotNull] string suffix)
      {
         // An explicit "{translate" id takes priority; any other text, or null, leads to the
         // property-based id.
         return translateId != null && StartsWithTranslatePrefix(translateId) ? translateId : GetPropertyTranslateId(domainType, propertyName, suffix);
      }

      [CanBeNull]
      public static string GetLocalizedPropertyEntryForTranslateId([NotNull] string translateId,
                                                                   [NotNull] Type domainType,
                                                                   [NotNull] IGlobalizationService globalizationService)
      {
         // The XLIFF text passed here can be an empty string when no resource was found. A null or
         // empty answer becomes null, so callers can chain ?? fallbacks.
         string result = globalizationService.Manager.LocalizeStringByXml(GetPropertiesXliff(domainType), translateId);
         if (!string.IsNullOrEmpty(result))
         {
            return result;
         }
         return null;
      }

      [CanBeNull]
      public static string GetPropertiesXliff([NotNull] Type domainType)
      {
         // Trace.Assert only reports through the trace listeners; a non-interface type still goes
         // through the lookup.
         System.Diagnostics.Trace.Assert(domainType.IsInterface, "Domain type is not an interface.");

         var assembly = domainType.Assembly;
         DomainPropertiesResourceAttribute propertiesResourceAttribute;
         // An assembly-level DomainPropertiesResourceAttribute names the resource; without one,
         // the guessed name is used.
         var resourceName = Utils.TryGetCustomAttribute(assembly, out propertiesResourceAttribute) ? propertiesResourceAttribute.FullResourceName : GetGuessedResourceName(domainType);

         // Test the resource name so that GetResourceAsString doesn't throw an exception when trying to access not existing resources.
         if (Array.Find(assembly.GetManifestResourceNames(), r => r == resourceName) == null)
         {
            // A name from the attribute that is not in the manifest is replaced by the guessed
            // name as a second try.
            resourceName = GetGuessedResourceName(domainType);
         }
         if (Array.Find(assembly.GetManifestResourceNames(), r => r == resourceName) == null)
         {
            // When neither name exists, the result is empty text rather than null, and lookups
            // against it are expected to find nothing.
            return string.Empty;
         }
         return Utils.GetResourceAsString(resourceName, assembly);
      }

      [NotNull]
      private static string GetGuessedResourceName([NotNull] Type domainType)
      {
         // Example: assembly Shop.Model gives "Shop.Model.Resources.Properties.xlf".
         return domainType.Assembly.GetName().Name + ".Resources.Properties.xlf";
      }

      [NotNull]
      public static string GetPropertyTranslateId([NotNull] Type domainType,
                                                  [NotNull] string propertyName,
                                                  [NotNull] string suffix)
      {
         if (domainType == null)
         {
            throw new ArgumentNullException("domainType");
         }
         if (string.IsNullOrEmpty(propertyName))
         {
            throw new StringArgumentException(LocalizationUtils.PropertyNameSuffix);
         }
         if (string.IsNullOrEmpty(suffix))
         {
            throw new StringArgumentException("suffix");
         }

         // Example: IOrder in Shop.Model, property "TotalAmount", suffix "description" gives
         // Utils.CreateTranslateId("shop.model.order.totalamount.description").
         DomainTypeTranslationPrefixAttribute domainTypeTranslationPrefix;
         // An attribute on the interface overrides the guessed "<namespace>.<type name>" prefix
         // completely, and it is used exactly as written, with no lowercasing.
         var domainTypeTranslationId = Utils.TryGetCustomAttribute(domainType, out domainTypeTranslationPrefix)
                                          ? domainTypeTranslationPrefix.TranslationPrefix
                                          : GetGuessedDomainTypeNamePrefix(domainType);

         // Translation entry name is lower case.
         return Utils.CreateTranslateId(String.Format("{0}.{1}.{2}", domainTypeTranslationId, propertyName.ToLowerInvariant(), suffix));
      }

      [NotNull]
      public static string GetGuessedDomainTypeNamePrefix([NotNull] Type domainType)
      {
         if (domainType == null)
         {
            throw new ArgumentNullException("domainType");
         }
         // The namespace and the type name are both lowercased, so IOrder in Shop.Model gives
         // "shop.model.order".
         return string.Format("{0}.{1}", domainType.Namespace.ToLowerInvariant(), GetDomainTypeName(domainType));
      }

      [NotNull]
      private static string GetDomainTypeName([NotNull] Type domainType)
      {
         // Only interfaces whose name starts with "I" lose that first letter (IOrder becomes
         // "order"); classes keep their full name, so Order also gives "order".
         return domainType.Name.StartsWith("I") && domainType.IsInterface ? domainType.Name.Substring(1).ToLowerInvariant() : domainType.Name.ToLowerInvariant();
      }

      #endregion
   }
}
