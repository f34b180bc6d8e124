/*
 * Wraps an existing PropertyDescriptor so that DisplayName, Category and Description are looked up
 * through LocalizationUtils in the domain type's embedded XLIFF whenever the globalization manager
 * has localization switched on. Value access, reset, serialization and type queries are passed
 * straight to the wrapped descriptor. A localized text is fetched on its first read and then
 * cached in a field. The unlocalized base text goes in as the translate id, so it is either used
 * as an explicit id or returned as the fallback. Equality and hashing depend only on component
 * type and property name.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.Localization
{
   /// <summary>
   /// Defines metadata for a localizable domain property (standard and dynamic).
   /// </summary>
   public class LocalizableDomainPropertyDescriptor : PropertyDescriptor
   {
      #region Fields

      private readonly PropertyDescriptor m_Descriptor;
      private readonly Type m_DomainType;
      private readonly IGlobalizationService m_GlobalizationService;
      private string m_LocalDisplayName;
      private string m_LocalCategory;
      private string m_LocalDescription;

      #endregion

      #region Constructors

      /// <summary>
      /// base(descriptor) copies the wrapped descriptor's name and attributes, so base.DisplayName,
      /// base.Category and base.Description give its unlocalized texts.
      /// </summary>
      public LocalizableDomainPropertyDescriptor([NotNull] PropertyDescriptor descriptor,
                                                 [NotNull] Type domainType,
                                                 [NotNull] IGlobalizationService globalizationService)
         : base(descriptor)
      {
         m_Descriptor = descriptor;
         m_DomainType = domainType;
         m_GlobalizationService = globalizationService;
      }

      #endregion

      #region Public overrides

      /// <summary>
      /// Any PropertyDescriptor with the same component type and name counts as equal, including
      /// the wrapped descriptor itself, which agrees with the name-based GetHashCode below.
      /// </summary>
      public override bool Equals([NotNull] object obj)
      {
         var desc = obj as PropertyDescriptor;
         if (desc != null)
         {
            return ComponentType == desc.ComponentType && Name == desc.Name;
         }
         return base.Equals(obj);
      }

      public override int GetHashCode()
      {
         // For component type My.Ns.Order and property Total, the hashed string is
         // "My.Ns.Order.Total".
         return string.Format("{0}.{1}", ComponentType.FullName, Name).GetHashCode();
      }

      public override bool IsLocalizable
      {
         // This is read live on every access, so switching localization off falls back to the base
         // texts at once, while the cached localized texts stay stored.
         get { return m_GlobalizationService.Manager.Localize; }
      }

      [NotNull]
      public override string DisplayName
      {
         get
         {
            if (IsLocalizable)
            {
               // The cache test uses IsNullOrEmpty, so an empty lookup result (no translation and
               // no fallback text) is looked up again on every read.
               if (string.IsNullOrEmpty(m_LocalDisplayName))
               {
                  // The entry kind is "propertyName". If base.DisplayName starts with "{translate"
                  // it serves as the id; otherwise an id is built from the domain type and Name,
                  // and the base text is returned when no translation exists.
                  m_LocalDisplayName = LocalizationUtils.GetLocalizedPropertyName(Name, base.DisplayName, m_DomainType, m_GlobalizationService);
               }
               return m_LocalDisplayName;
            }
            return base.DisplayName;
         }
      }

      [NotNull]
      public override string Category
      {
         get
         {
            if (IsLocalizable)
            {
               if (string.IsNullOrEmpty(m_LocalCategory))
               {
                  // Same lazy lookup with the "category" entry kind, falling back to
                  // base.Category.
                  m_LocalCategory = LocalizationUtils.GetLocalizedPropertyCategory(Name, base.Category, m_DomainType, m_GlobalizationService);
               }
               return m_LocalCategory;
            }
            return base.Category;
         }
      }

      [NotNull]
      public override string Description
      {
         get
         {
            if (IsLocalizable)
            {
               if (string.IsNullOrEmpty(m_LocalDescription))
               {
                  // Same lazy lookup with the "description" entry kind, falling back to
                  // base.Description.
                  m_LocalDescription = LocalizationUtils.GetLocalizedPropertyDescription(Name, base.Description, m_DomainType, m_GlobalizationService);
               }
               return m_LocalDescription;
            }
            return base.Description;
         }
      }

      /// <summary>
      /// From here on every member delegates to the wrapped descriptor, so wrapping changes only
      /// the displayed texts, never how values are read or written.
      /// </summary>
      public override bool CanResetValue(object component)
      {
         return m_Descriptor.CanResetValue(component);
      }

      public override Type ComponentType
      {
         get { return m_Descriptor.ComponentType; }
      }

      public override object GetValue(object component)
      {
         return m_Descriptor.GetValue(component);
      }

      public override bool IsReadOnly
      {
         get { return m_Descriptor.IsReadOnly; }
      }

      public override Type PropertyType
      {
         get { return m_Descriptor.PropertyType; }
      }

      public override void ResetValue(object component)
      {
         m_Descriptor.ResetValue(component);
      }

      public override void SetValue(object component,
                                    object value)
      {
         m_Descriptor.SetValue(component, value);
      }

      public override bool ShouldSerializeValue(object component)
      {
         return m_Descriptor.ShouldSerializeValue(component);
      }

      #endregion
   }
}
