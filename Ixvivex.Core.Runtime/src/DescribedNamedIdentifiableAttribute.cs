/*
 * An attribute base that holds a mandatory id plus a name and a description. Each of these can
 * come from a stored string or, once a resource key is set, from a localized resource property
 * looked up on ResourceType.
 */
using System;
using System.ComponentModel;

using Ixvivex.Core.Utilities;
using Ixvivex.Core.Runtime.Globalization;
using LocalizableAttribute = System.ComponentModel.LocalizableAttribute;

namespace Ixvivex.Core.Runtime
{
    public class DescribedNamedIdentifiableAttribute : Attribute
    {
        private readonly string m_Id;
        private string m_Name;
        private string m_Description;

        protected DescribedNamedIdentifiableAttribute([NotNull] string id)
        {
			// Both null and empty ids are rejected, so Id is never null or empty after
			// construction.
			if (string.IsNullOrEmpty(id))
			{
				throw new StringArgumentException("id");
			}

            m_Id = id;
        }

        [NotNull]
        public string Id
        {
            get
            {
                return m_Id;
            }
        }

		[Localizable(false)]
		[UserDisplayable]
		[CanBeNull]
		public virtual string Name
		{
			get
			{
				// The resource key takes precedence over the stored name: once ResourceNameForName
				// is non-empty, the getter ignores whatever was assigned through the setter.
				if (string.IsNullOrEmpty(ResourceNameForName))
				{
					return m_Name;
				}

				return LocalizationHelper.GetResourcePropertyValue<string>(ResourceType, ResourceNameForName);
			}

			set
			{
				m_Name = value;
			}
        }

		[Localizable(false)]
		[UserDisplayable]
        [CanBeNull]
        public virtual string Description
		{
			get
			{
				if (string.IsNullOrEmpty(ResourceNameForDescription))
				{
					return m_Description;
				}

				return LocalizationHelper.GetResourcePropertyValue<string>(ResourceType, ResourceNameForDescription);
			}

			set
			{
				m_Description = value;
			}
		}

		public Type ResourceType
		{
			get; set;
		}
		
		[Localizable(false)]
        public string ResourceNameForName
		{
			get; set;
		}

		public string ResourceNameForDescription
		{
			get; set;
		}
	}
}
