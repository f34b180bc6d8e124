/*
 * Checks that each label on the splash, at the Location and Size stored in the splash's resources,
 * lies within the default product's splash image. A second test checks that a configuration whose
 * image element has no picture still sets the splash size.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.UI.SplashScreen;
using Xunit;
using Splash = Ixvivex.UI.Workbench.Internal.SplashScreen.SplashScreen;

namespace Ixvivex.UI.Workbench.Tests
{
    [Collection(WorkbenchCollection.Name)]
    public class SplashTests
    {
        [Fact]
        public void TheStartProgramsSplashImageHoldsEveryTextTheSplashLaysOnIt()
        {
            // The splash takes the size of its image (Fill), so a text laid outside the image is not seen.
            Image image = new DefaultWorkbenchProductProvider().SplashScreenConfiguration.Image.Resource;
            // Reads the designer values stored under each label's name plus .Location and .Size,
            // not the label's bounds at runtime.
            var layout = new ComponentResourceManager(typeof(Splash));
            // Built on the workbench's thread: under Mono the first thread to use WinForms gets the
            // workbench's quit message.
            TestWorkbench.Run(window =>
                              {
                                  using (var splash = new Splash())
                                  {
                                      foreach (Label label in splash.Controls.OfType<Label>())
                                      {
                                          var bounds = new Rectangle((Point)layout.GetObject(label.Name + ".Location"), (Size)layout.GetObject(label.Name + ".Size"));
                                          // Contains requires the whole label rectangle to lie
                                          // inside an image rectangle whose origin is at 0,0; the
                                          // label's name is the failure message.
                                          Assert.True(new Rectangle(Point.Empty, image.Size).Contains(bounds), label.Name);
                                      }
                                  }
                              });
        }

        [Fact]
        public void AnImageElementWithoutAPictureConfiguresTheSplash()
        {
            // The image element has Fill and Visible set but no picture resource; the 300 by 200
            // size is what the splash is expected to take.
            var configuration = new SplashScreenConfiguration { Image = new SplashScreenImageElement { Fill = true, Visible = true }, Size = new Size(300, 200) };
            Size size = Size.Empty;
            TestWorkbench.Run(window =>
                              {
                                  using (var splash = new Splash())
                                  {
                                      splash.Configure(configuration);
                                      size = splash.Size;
                                  }
                              });

            Assert.Equal(new Size(300, 200), size);
        }
    }
}
