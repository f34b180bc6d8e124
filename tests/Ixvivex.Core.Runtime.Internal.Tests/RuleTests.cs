/*
 * Starts the platform, with the test assembly loaded as a bundle, and checks how extensions
 * sharing an id are resolved, how bundle and extension filters drop what they match, and which
 * exceptions malformed expression XML raises.
 */
using Ixvivex.Core.Runtime.Expressions;
using Xunit;

namespace Ixvivex.Core.Runtime.Internal.Tests
{
    /// <summary>
    /// Rules of the platform: ids met twice, the plug-in filters and malformed expressions.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void OfTwoExtensionsWithOneIdTheFirstIsKept()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IExtensionRegistry registry = platform.Resolve<IExtensionRegistry>();

                // Attributes come before the bundle XML of the same assembly, and within the XML the
                // first declaration wins.
                Assert.Equal("From attribute", registry.GetExtension("ixvivex.core.runtime.internal.tests.duplicate").Name);
                Assert.Equal("First", registry.GetExtension("ixvivex.core.runtime.internal.tests.first").Name);
                Assert.Equal(2, registry.GetExtensions("ixvivex.core.runtime.internal.tests.point").Length);
            }
        }

        [Fact]
        public void FiltersExcludeBundlesAndExtensions()
        {
            ProductProvider provider = TestPlatform.CreateProvider();
            // The filters match ids with * wildcards. Excluding the attributes bundle drops the
            // attribute's declaration of the duplicate id, so the bundle XML one is found instead.
            // Excluding *.tests.first drops that extension.
            provider.PlatformConfiguration.BundleFilter.Exclude("*.tests.attributes");
            provider.PlatformConfiguration.ExtensionFilter.Exclude("*.tests.first");

            using (Platform platform = TestPlatform.Start(provider))
            {
                IExtensionRegistry registry = platform.Resolve<IExtensionRegistry>();

                IExtension extension;
                Assert.False(registry.TryGetExtension("ixvivex.core.runtime.internal.tests.first", out extension));
                Assert.Equal("From bundle XML", registry.GetExtension("ixvivex.core.runtime.internal.tests.duplicate").Name);
                // The platform's own service launcher extension still loads, so the filters remove
                // only the ids they match.
                Assert.True(registry.TryGetExtension("ixvivex.core.runtime.serviceLauncher", out extension));
            }
        }

        /// <summary>
        /// An empty &lt;and/&gt; and two root elements fail during conversion with
        /// ExpressionConversionException. An element name that no operator matches fails as a
        /// platform configuration error instead.
        /// </summary>
        [Theory]
        [InlineData("<and/>", typeof(ExpressionConversionException))]
        [InlineData("<true/><true/>", typeof(ExpressionConversionException))]
        [InlineData("<unknownOperator/>", typeof(PlatformConfigurationException))]
        public void MalformedExpressionsAreRejected(string xml, System.Type exceptionType)
        {
            using (Platform platform = TestPlatform.Start())
            {
                IExpressionEvaluationService evaluation = platform.Resolve<IExpressionEvaluationService>();
                Assert.Throws(exceptionType, () => evaluation.Xml2Expression(xml));
            }
        }
    }
}
