/*
 * Each test starts a platform from TestPlatform's product provider, resolves services from the
 * platform's container and checks what they do from outside: launch result and registered
 * services, extension lookup, undo and redo, preferences and settings, extending properties, cache
 * round trips and expression evaluation. Most tests open the platform in a using block, so each
 * runs against its own started and then disposed platform. The first test builds the Platform
 * itself and calls Launch, reading the registry inside the Launched handler. The preference test
 * depends on order: one platform saves and is disposed before a second one reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Expressions;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.Jobs;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.UndoRedo;
using Xunit;

namespace Ixvivex.Core.Runtime.Internal.Tests
{
    /// <summary>
    /// A plain start, and the platform's public calls through the real container.
    /// </summary>
    public class PlatformTests
    {
        /// <summary>
        /// The registry is read inside the Launched handler and its findings kept in locals, so the
        /// assertions run after Launch returns.
        /// </summary>
        [Fact]
        public void PlainStartStartsTheServicesRunsTheServiceLauncherAndLogs()
        {
            // All eleven of these service interfaces must be registered by the time Launched is
            // raised.
            Type[] services =
                {
                    typeof(IStatusService), typeof(IPreferenceService), typeof(ICacheService), typeof(IExpressionEvaluationService),
                    typeof(IGlobalizationService), typeof(ILabelDecoratorService), typeof(IHierarchyDecoratorService),
                    typeof(IProgressService), typeof(IJobService), typeof(IDataBindingService), typeof(IContextService)
                };
            // These stay null if Launched is never raised, so the assertions below then fail
            // instead of passing by default.
            Type[] missing = null;
            string launched = null;
            string statusServiceId = null;
            // An empty argument array gives a plain start with no command-line options.
            Platform platform = new Platform(TestPlatform.CreateProvider(), new CommandLineArguments(new string[0]));
            platform.Launched += (sender, e) =>
                                     {
                                         IServiceRegistry registry = platform.Resolve<IServiceRegistry>();
                                         missing = services.Where(service => !registry.HasService(service)).ToArray();
                                         launched = e.Launchable.GetType().Name;
                                         statusServiceId = ((IService)registry.GetService<IStatusService>()).Id;
                                     };

            // Launch is expected to return 0 on this plain start, and by then the handler has
            // filled the three locals.
            Assert.Equal(0, platform.Launch());
            Assert.Empty(missing);
            Assert.Equal("ServiceLauncher", launched);
            Assert.Equal("ixvivex.core.runtime.statusService", statusServiceId);
            string logs = Product.GetVersionLocalApplicationDataPath(TestPlatform.CompanyName, TestPlatform.InternalName, new ProductVersion(1, 0, 0, 0).VersionString);
            Assert.True(File.Exists(Path.Combine(logs, "Logs", "Platform.log")));
        }

        [Fact]
        public void ExtensionsAreFoundByPointAndIdAndBuilt()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IExtensionRegistry registry = platform.Resolve<IExtensionRegistry>();

                // Single fails if the Applications point has no extension with this id or has more
                // than one.
                IExtension launcher = registry.GetExtensions(Constants.Points.Applications).Single(e => e.Id == "ixvivex.core.runtime.serviceLauncher");
                Assert.IsAssignableFrom<IApplicationLaunchable>(launcher.BuildTransient<IApplicationLaunchable>());

                // The status service's extension XML is read into a ServiceConfiguration whose Id
                // must match the extension id.
                ServiceConfiguration service = registry.GetExtension("ixvivex.core.runtime.statusService").BuildConfigurationFromXml<ServiceConfiguration>();
                Assert.Equal("ixvivex.core.runtime.statusService", service.Id);

                // The test bundle's "first" extension declares two status handlers, and they must
                // come back in declared order, with priorities compared as strings.
                StatusHandlerConfiguration[] handlers = registry.GetExtension("ixvivex.core.runtime.internal.tests.first").BuildConfigurationsFromXml<StatusHandlerConfiguration>();
                Assert.Equal(new[] { "1", "2" }, handlers.Select(handler => handler.Priority));
            }
        }

        [Fact]
        public void UndoRedoManagerUndoesAndRedoesATransaction()
        {
            ProductProvider provider = TestPlatform.CreateProvider();
            // The undo/redo flag is set on the provider before Start, so the platform starts with
            // the undo/redo manager enabled.
            provider.ProductProperties[Constants.ProductPropertyNames.UndoRedoEnabled] = true;
            using (Platform platform = TestPlatform.Start(provider))
            {
                IUndoRedoManager undoRedoManager = platform.Resolve<IUndoRedoManager>();
                string value = "old";
                // The value changes inside the transaction, and the recorded action holds both
                // values plus a setter, so Undo writes "old" back and Redo writes "new".
                using (ITransaction transaction = undoRedoManager.CreateTransaction("change"))
                {
                    value = "new";
                    undoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<string>("old", "new", v => value = v));
                    // Commit closes the transaction, so the following Undo reverses the change as
                    // one step.
                    transaction.Commit();
                }

                undoRedoManager.Undo();
                Assert.Equal("old", value);
                undoRedoManager.Redo();
                Assert.Equal("new", value);
            }
        }

        [Fact]
        public void PreferenceStoresPersistAcrossStarts()
        {
            // A fresh Guid means a value left over from an earlier run cannot make the test pass.
            string text = Guid.NewGuid().ToString();
            using (Platform platform = TestPlatform.Start())
            {
                IPreferenceStore store = platform.Resolve<IPreferenceService>().GetStore(TestPreferences.StoreId);
                ((TestPreferences)store.GetInnerPreferences()).Text = text;
                // Save runs before the first platform is disposed, so the second platform can only
                // pass by reading the stored value.
                store.Save();
            }

            using (Platform platform = TestPlatform.Start())
            {
                IPreferenceStore store = platform.Resolve<IPreferenceService>().GetStore(TestPreferences.StoreId);
                Assert.Equal(text, ((TestPreferences)store.GetInnerPreferences()).Text);
            }
        }

        [Fact]
        public void ASettingWithMarkupCharactersReadsBackAsSaved()
        {
            using (TestPlatform.Start())
            {
                // The ampersand and angle brackets must survive the save, since markup would
                // otherwise need to escape them.
                new TestSettings { Text = "a & <b>" }.Save();

                Assert.Equal("a & <b>", new TestSettings().Text);
            }
        }

        [Fact]
        public void ResettingOneSettingsClassKeepsTheOthers()
        {
            using (TestPlatform.Start())
            {
                new TestSettings { Text = "kept" }.Save();
                new OtherTestSettings { Text = "reset" }.Save();

                // Both settings classes share one settings document, so resetting one class must
                // remove only its own value and leave TestSettings alone.
                new OtherTestSettings().Reset();

                Assert.Equal("kept", new TestSettings().Text);
                Assert.Null(new OtherTestSettings().Text);
            }
        }

        [Fact]
        public void APreferencePageKeepsItsNestedPageOnce()
        {
            using (Platform platform = TestPlatform.Start())
            {
                // The expected array holds exactly one child id, so the test fails if the nested
                // page appears twice.
                IPreferencePage page = platform.Resolve<IPreferenceService>().GetRootPages().Single(p => p.Id == "ixvivex.core.runtime.internal.tests.pages.parent");

                Assert.Equal(new[] { "ixvivex.core.runtime.internal.tests.pages.child" }, page.Pages.Select(p => p.Id));
            }
        }

        [Fact]
        public void ExtendingPropertiesOfATypeReachItsSubtypesAndStartAtTheirDefault()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IExtendingPropertyService service = platform.Resolve<IExtendingPropertyService>();
                // ExtendablePreferences derives from TestPreferences, while CountProperty is
                // declared for TestPreferences, so this checks that a property reaches a subtype.
                var preferences = new ExtendablePreferences();

                service.AddExtendingPropertiesValues(preferences);
                // Count starts at 0, the default for its int type, once the extending values have
                // been added.
                Assert.Equal(0, service.GetExtendingPropertyValue<int>(preferences, "Count"));
                // CountProperty.SetValue stores 3 in the object's ExtendingPropertyValues, and
                // that single value is then the only int the service returns.
                service.GetExtendingProperty<ExtendablePreferences>("Count").SetValue(preferences, 3);
                Assert.Equal(new[] { 3 }, service.GetExtendingPropertyValues<int>(preferences));
                IExtendingProperty[] none;
                // No extending property has string as its type, so the lookup returns false.
                Assert.False(service.TryGetExtendingProperties<string>(out none));
            }
        }

        [Fact]
        public void CacheServiceReadsBackWhatItCached()
        {
            using (Platform platform = TestPlatform.Start())
            {
                ICacheService cache = platform.Resolve<ICacheService>();
                // The value is written and read back under the same key with the
                // XmlSerializer-based calls.
                cache.XmlSerialize("runtime-tests", new TestPreferences { Text = "cached" });

                TestPreferences result;
                Assert.True(cache.TryXmlDeserializeWithXmlSerializer("runtime-tests", out result));
                Assert.Equal("cached", result.Text);
            }
        }

        /// <summary>
        /// Keeps any object under the single serialization entry "Value", and the private
        /// constructor reads it back during deserialization.
        /// </summary>
        [Serializable]
        private sealed class CachedValue : ISerializable
        {
            public CachedValue(object value)
            {
                Value = value;
            }

            private CachedValue(SerializationInfo info, StreamingContext context)
            {
                Value = info.GetValue("Value", typeof(object));
            }

            public object Value { get; }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Value", Value);
            }
        }

        [Fact]
        public void BinaryCacheReadsBackTheProgramsOwnTypesAndCollectionsOnly()
        {
            using (Platform platform = TestPlatform.Start())
            {
                ICacheService cache = platform.Resolve<ICacheService>();
                // The same wrapper holds a string dictionary under one key and a Uri under
                // another, so only the inner type differs between the two reads.
                cache.BinarySerialize("runtime-tests-binary", new CachedValue(new Dictionary<string, string> { { "key", "cached" } }));
                cache.BinarySerialize("runtime-tests-uri", new CachedValue(new Uri("http://localhost/")));

                CachedValue result;
                Assert.True(cache.TryBinaryDeserialize("runtime-tests-binary", out result));
                Assert.Equal("cached", ((Dictionary<string, string>)result.Value)["key"]);
                // The Uri entry must be refused, with TryBinaryDeserialize returning false, while
                // the dictionary entry is read back.
                Assert.False(cache.TryBinaryDeserialize("runtime-tests-uri", out result));
            }
        }

        /// <summary>
        /// and(true, false) is False, or(false, true) is True, and not of that and is True.
        /// </summary>
        [Theory]
        [InlineData("<and><true/><false/></and>", EvaluationResultValue.False)]
        [InlineData("<or><false/><true/></or>", EvaluationResultValue.True)]
        [InlineData("<not><and><true/><false/></and></not>", EvaluationResultValue.True)]
        public void ExpressionsEvaluateTheirOperators(string xml, EvaluationResultValue expected)
        {
            using (Platform platform = TestPlatform.Start())
            {
                IExpressionEvaluationService evaluation = platform.Resolve<IExpressionEvaluationService>();
                IExpression expression = evaluation.Xml2Expression(xml);
                Assert.Equal(expected, evaluation.Evaluate(expression, new EvaluationContext()).Value);
            }
        }

        [Fact]
        public void AnAdaptToTheObjectsOwnTypeEvaluatesItsTerms()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IExpressionEvaluationService evaluation = platform.Resolve<IExpressionEvaluationService>();
                IExpression expression = evaluation.Xml2Expression("<adapt type=\"System.String\"><true/></adapt>");
                // The default variable "text" is a string, so adapting it to System.String
                // evaluates the inner true and yields True.
                Assert.Equal(EvaluationResultValue.True, evaluation.Evaluate(expression, new EvaluationContext { DefaultVariable = "text" }).Value);
            }
        }

        [Fact]
        public void AnObjectElementChecksTheTypeOfItsValueAttributeOnly()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IExpressionEvaluationService evaluation = platform.Resolve<IExpressionEvaluationService>();
                IExpression expression = evaluation.Xml2Expression("<object value=\"System.String\" classType=\"System.Int32\"/>");
                // The value attribute names System.String, matching "text", so this is True even
                // though classType names System.Int32.
                Assert.Equal(EvaluationResultValue.True, evaluation.Evaluate(expression, new EvaluationContext { DefaultVariable = "text" }).Value);

                // Without a value attribute the conversion throws, and the message names the
                // missing attribute.
                var error = Assert.Throws<ExpressionConversionException>(() => evaluation.Xml2Expression("<object classType=\"System.String\"/>"));
                Assert.Contains("missing non-optional attribute value", error.Message);
            }
        }
    }
}
