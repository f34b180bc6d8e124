using System;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.Localization
{
   /// <summary>
   /// Specifies the name of the embedded resource file.
   /// </summary>
   /// <remarks>
   /// By default the resource file is expected within the same assembly. It is expected to hold the file too.
   /// </remarks>
   [AttributeUsage(AttributeTargets.Assembly,
                   AllowMultiple = false,
                   Inherited = false)]
   public sealed class DomainPropertiesResourceAttribute : Attribute
   {
      #region Data

      private readonly string m_FullResourceName;

      #endregion

      #region Construction

      /// <summary>
      /// The name must match a manifest resource name exactly, because the lookup compares names
      /// with ordinal equality.
      /// </summary>
      public DomainPropertiesResourceAttribute([NotNull] string fullResourceName)
      {
         m_FullResourceName = fullResourceName;
      }

      #endregion

      #region Properties

      [NotNull]
      public string FullResourceName
      {
         get { return m_FullResourceName; }
      }

      #endregion
   }
}
