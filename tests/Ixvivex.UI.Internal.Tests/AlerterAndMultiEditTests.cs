/*
 * Two checks on a fresh Platform: the network path alerter's detection and the question it asks,
 * captured by RecordingDialog, and the multi-editable object factory joining content providers.
 * RecordingDialog keeps its Shown list and NextResult in static fields, so the test clears and
 * restores them around its call.
 */
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Dialogs;
using Xunit;

namespace Ixvivex.UI.Internal.Tests
{
    /// <summary>
    /// The network path alerter and the multi-editable objects.
    /// </summary>
    public class AlerterAndMultiEditTests
    {
        [Fact]
        public void NetworkPathsAreDetectedAndTheUserIsAskedForAnotherOne()
        {
            using (Platform platform = TestPlatform.Start())
            {
                INetworkPathAlerter alerter = platform.Resolve<INetworkPathAlerter>();
                // A UNC path to another host counts as a network path; a UNC path to localhost and
                // a local temp path do not.
                Assert.True(alerter.IsNetworkPath(@"\\fileserver\projects\model.db"));
                Assert.False(alerter.IsNetworkPath(@"\\localhost\projects\model.db"));
                Assert.False(alerter.IsNetworkPath(Path.Combine(Path.GetTempPath(), "model.db")));

                RecordingDialog.Shown.Clear();
                // Answering Yes to the next dialog makes RequestUserToChangePath return true.
                RecordingDialog.NextResult = DecisionRequestResult.Yes;
                try
                {
                    Assert.True(alerter.RequestUserToChangePath(@"\\fileserver\projects\model.db"));
                }
                finally
                {
                    // The default answer OK is restored in finally so later tests do not get Yes.
                    RecordingDialog.NextResult = DecisionRequestResult.OK;
                }
                RecordingDialog asked = RecordingDialog.Shown.Single();
                Assert.Equal("Network Path Detected", asked.Title);
                Assert.Equal(new[] { ButtonType.Yes, ButtonType.No }, asked.Buttons);
                Assert.EndsWith("Select Another Location", asked.MessageText);
            }
        }

        [Fact]
        public void ContentProvidersAreEditedTogether()
        {
            using (Platform platform = TestPlatform.Start())
            {
                IMultiEditableObjectFactory factory = platform.Resolve<IMultiEditableObjectFactory>();

                // Two content providers yield a single multi-editable object covering both, named
                // after the first.
                IMultiEditableObject edited = factory.CreateFor(new object[] { new NamedContentProvider("Left"), new NamedContentProvider("Right") }).Single();
                Assert.IsType<ContentProviderMultiEditableObject>(edited);
                Assert.Equal(2, edited.Count);
                Assert.Equal("Left", edited.DisplayName);
                // A plain string is not something the factory can edit together.
                Assert.False(factory.CanCreateFor("text"));
            }
        }
    }
}
