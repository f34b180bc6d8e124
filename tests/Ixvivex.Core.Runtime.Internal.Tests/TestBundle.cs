using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;

// The test assembly is a bundle too (it lies in the bundle path): an extension that its embedded
// bundle XML (bundle.xml) declares again under the same id, and a preference store.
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
}
