/*
 * Reads a named boolean flag from a product's property dictionary, falling back to a default given
 * at construction when the key is absent.
 */
using System;

namespace Ixvivex.Core.Runtime
{
	/// <summary>
	/// Supports testing for the presence of arbitrary product characteristics.
	/// </summary>
	public class ProductFeatureTester : IProductFeatureTester
	{
		private readonly IProduct m_Product;
		private readonly string m_FeatureName;
		private readonly bool m_EnabledPerDefault;

		public ProductFeatureTester(IProduct product, string featureName) : this(product, featureName, false)
		{
		}

		public ProductFeatureTester(IProduct product, string featureName, bool enabledPerDefault)
		{
			if (product == null)
			{
				throw new ArgumentNullException("product");
			}
			if (string.IsNullOrEmpty(featureName))
			{
				throw new ArgumentException("Is null or empty", "featureName");
			}
			m_Product = product;
			m_FeatureName = featureName;
			m_EnabledPerDefault = enabledPerDefault;
		}

		#region IProductFeatureTester Members

		public bool FeatureIsEnabled
		{
			get
			{
				// Properties is read on every access, so changes made to the product's dictionary
				// after construction are seen.
				if (!m_Product.Properties.ContainsKey(m_FeatureName))
				{
					return m_EnabledPerDefault;
				}
				var enabled = m_Product.Properties[m_FeatureName];
				// A stored value that is not a boxed bool, such as the string "true", is rejected
				// with a configuration exception rather than converted.
				if (!(enabled is bool))
				{
					throw new PlatformConfigurationException(
						string.Format("Property {0} of product is invalid: {1}", m_FeatureName,
							enabled));
				}
				return (bool) enabled;
			}
		}

		#endregion
	}
}
