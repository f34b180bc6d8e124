using System;
using Ixvivex.Core.Runtime;

namespace Vellalia.Umberto.Common
{
    public static class ProductExtensions
    {
        /// <summary>
        /// The product property that hides the material type from the user; the type then follows
        /// from the material group.
        /// </summary>
        public const string HiddenMaterialTypesPropertyName = "hiddenMaterialTypes";

        /// <summary>
        /// False when the product does not name the feature.
        /// </summary>
        public static bool IsHiddenMaterialTypesEnabled(this IProduct product)
        {
            object value;
            return product != null && product.Properties != null
                   && product.Properties.TryGetValue(HiddenMaterialTypesPropertyName, out value)
                   && Convert.ToBoolean(value);
        }
    }
}
