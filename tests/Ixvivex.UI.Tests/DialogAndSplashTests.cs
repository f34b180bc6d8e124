/*
 * Checks two things. A DoNotShowAgainSettings entry survives an XmlSerializer round trip with its
 * key and decision intact. A new SplashScreenConfiguration comes with its main text and image
 * already filled in.
 */
using System.IO;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.SplashScreen;
using Xunit;

namespace Ixvivex.UI.Tests
{
    public class DialogAndSplashTests
    {
        [Fact]
        public void DoNotShowAgainChoicesSurviveXmlSerialization()
        {
            var settings = new DoNotShowAgainSettings();
            settings.Settings.Add("networkPath.inform", DecisionRequestResult.Positive);
            var serializer = new XmlSerializer(typeof(DoNotShowAgainSettings));
            var writer = new StringWriter();
            // Serializes to an in-memory writer and reads back from the same text, so no file is
            // involved.
            serializer.Serialize(writer, settings);

            var read = (DoNotShowAgainSettings)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(DecisionRequestResult.Positive, read.Settings["networkPath.inform"]);
        }

        [Fact]
        public void SplashScreenDefaultsComeFromTheResources()
        {
            var configuration = new SplashScreenConfiguration();

            // A freshly constructed configuration already carries this text, with nothing set by
            // the test.
            Assert.Equal("loading application...", configuration.MainText.Text);
            Assert.NotNull(configuration.Image.Resource);
        }
    }
}
