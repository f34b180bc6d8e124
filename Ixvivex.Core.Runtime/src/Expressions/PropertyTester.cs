namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Base class for performing tests on properties.
    /// </summary>
    public abstract class PropertyTester : IPropertyTester
    {

        /// <summary>
        /// Checks a property's compliance with a certain value.
        /// </summary>
        /// <param name="context">
        /// The context for the test.
        /// </param>
        /// <param name="property">
        /// The property to check.
        /// </param>
        /// <param name="args">
        /// Arguments for the test.
        /// </param>
        /// <param name="expectedValue">
        /// The expected value for the test.
        /// </param>
        /// <returns>
        /// <c>True</c> if the property meets the requirements,
        /// <c>False</c> otherwise.
        /// </returns>
        public abstract bool Test(IEvaluationContext context, string property, object[] args, object expectedValue);

        /// <summary>
        /// Name of the properties that this tester yields.
        /// </summary>
        public string Properties { get; set; }

        /// <summary>
        /// Implementation associated with the tester.
        /// </summary>
        public string Implementation { get; set; }

        /// <summary>
        /// Namespace of the tester.
        /// </summary>
        public string Namespace { get; set; }
        
        /// <summary>
        /// Reserved.
        /// </summary>
        public string Types { get; set; }

        /// <summary>
        /// Decides whether this property tester can handle a given property.
        /// </summary>
        /// <param name="nspace">
        /// Namespace to check.
        /// </param>
        /// <param name="property">
        /// Property to check.
        /// </param>
        /// <returns>
        /// <c>True</c> if this tester can accept the property,
        /// <c>False</c> otherwise.
        /// </returns>
        public bool Handles(string nspace, string property)
        {
            // Properties is a comma-separated string; each entry is compared whole, so
            // "size" does not match "filesize,name". A null nspace or Properties throws.
            return nspace.Equals(Namespace) && System.Array.Exists(Properties.Split(','), p => p == property);
        }
    }
}
