/*
 * Abstract property tester that reports whether a product feature's enabled state matches an
 * expected boolean. The feature lookup goes to a ProductFeatureTester built once in the
 * constructor, which treats a missing feature as disabled.
 */
using System;
using Ixvivex.Core.Runtime.Expressions;

namespace Ixvivex.Core.Runtime
{
	/// <summary>
	/// Supports testing for the presence of arbitrary product characteristics.
	/// </summary>
	public abstract class ProductFeaturePropertyTester : PropertyTester
	{
		private readonly IProduct m_Product;
		private readonly IProductFeatureTester m_ProductFeatureTester;

		protected ProductFeaturePropertyTester(IProduct product, string featureName)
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
			m_ProductFeatureTester = new ProductFeatureTester(product, featureName);
		}

		#region Overrides of PropertyTester

		public override bool Test(IEvaluationContext context, string property, object[] args, object expectedValue)
		{
			if (expectedValue == null)
			{
				throw new ArgumentNullException("expectedValue");
			}

			var expectedBool = PropertyTesterHelper.GetExpectedValueParameterAsBool(expectedValue);
			// A product without a properties dictionary never matches, even when false is
			// expected, because the feature lookup needs that dictionary.
			if (m_Product.Properties == null)
			{
				return false;
			}
			return expectedBool == m_ProductFeatureTester.FeatureIsEnabled;
		}

		#endregion
	}
}
