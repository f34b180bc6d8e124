using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;

// The test assembly is a bundle too (it lies in the bundle path): an extension that its embedded
// bundle XML (bundle.xml) declares again under the same id, a preference store and an extending
// property.
[assembly: Extension("ixvivex.core.runtime.internal.tests.duplicate", "ixvivex.core.runtime.internal.tests.attributes",
    "ixvivex.core.runtime.internal.tests.point", typeof(Ixvivex.Core.Runtime.Internal.Tests.TestPreferences), Name = "From attribute")]

namespace Ixvivex.Core.Runtime.Internal.Tests
{
    [PreferenceStore(StoreId, "ixvivex.core.runtime.internal.tests.attributes", typeof(TestPreferences))]
    public class TestPreferences
    {
        public const string StoreId = "ixvivex.core.runtime.internal.tests.preferences";

        public string Text { get; set; }
    }

    /// <summary>
    /// A string setting kept by the platform's settings provider.
    /// </summary>
    [System.Configuration.SettingsProvider(typeof(Ixvivex.Core.Runtime.Internal.Preference.PreferenceSettingsProvider))]
    public class TestSettings : System.Configuration.ApplicationSettingsBase
    {
        [System.Configuration.UserScopedSetting]
        public string Text
        {
            get { return (string)this["Text"]; }
            set { this["Text"] = value; }
        }
    }

    /// <summary>
    /// A second settings class in the same settings document.
    /// </summary>
    [System.Configuration.SettingsProvider(typeof(Ixvivex.Core.Runtime.Internal.Preference.PreferenceSettingsProvider))]
    public class OtherTestSettings : System.Configuration.ApplicationSettingsBase
    {
        [System.Configuration.UserScopedSetting]
        public string Text
        {
            get { return (string)this["Text"]; }
            set { this["Text"] = value; }
        }
    }

    /// <summary>
    /// Preferences that keep the values of their extending properties.
    /// </summary>
    public class ExtendablePreferences : TestPreferences, IPropertyExtendable
    {
        private readonly System.Collections.Generic.Dictionary<string, object> m_Values = new System.Collections.Generic.Dictionary<string, object>();

        public System.Collections.Generic.IDictionary<string, object> ExtendingPropertyValues
        {
            get { return m_Values; }
        }

        public void ExtendingPropertyChanging(string propertyName, object oldValue, object newValue)
        {
        }

        public void ExtendingPropertyChanged(string propertyName, object oldValue, object newValue)
        {
        }
    }

    /// <summary>
    /// A count that extends the test preferences, kept in the component's own values.
    /// </summary>
    [ExtendingProperty("ixvivex.core.runtime.internal.tests.count", "ixvivex.core.runtime.internal.tests.attributes", typeof(CountProperty), typeof(TestPreferences))]
    public class CountProperty : IExtendingProperty
    {
        public string Name { get { return "Count"; } }

        public System.Attribute[] Attributes { get { return new System.Attribute[0]; } }

        public System.Type ExtendedType { get { return typeof(TestPreferences); } }

        public System.Type PropertyType { get { return typeof(int); } }

        public bool IsReadOnly { get { return false; } }

        public object GetValue(object component)
        {
            return ((IPropertyExtendable)component).ExtendingPropertyValues[Name];
        }

        public void SetValue(object component, object value)
        {
            ((IPropertyExtendable)component).ExtendingPropertyValues[Name] = value;
        }
    }
}
