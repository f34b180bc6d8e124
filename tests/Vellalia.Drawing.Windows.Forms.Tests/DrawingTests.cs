/*
 * Tests the color dialogs, color list helpers, hatch combo box, PDF export and image extension
 * parsing. TestColor is a minimal color that both pen and brush editors accept. Form tests go
 * through ShowAndRun, which shows a form modally, runs the steps from its Shown event, closes it
 * and then rethrows any failure on the calling thread; Click reaches private buttons by reflection
 * and presses them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using Vellalia.Drawing.Windows.Forms.Default;
using Xunit;

namespace Vellalia.Drawing.Windows.Forms.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// A pen and brush colour as a host program keeps in its colour lists.
        /// </summary>
        public class TestColor : IPenColor, IBrushColor
        {
            public TestColor() { }
            public TestColor(Color color) { Color = color; }

            public string Name { get; set; }
            public Color Color { get; set; }
            public float Width { get; set; } = 1;
            public DashStyle? Style { get; set; }
            public DashCap? DashCap { get; set; }
            /// <summary>
            /// Explicit, so the brush hatch style stays apart from the pen dash Style above.
            /// </summary>
            HatchStyle? IBrushColor.Style { get; set; }
            public Color HatchColor { get; set; }

            /// <summary>
            /// Value equality compares ARGB only, ignoring name, width and styles; the duplicate
            /// checks in ColorHandlingUtils rely on it.
            /// </summary>
            public bool AreValueEqual(IColor anotherColor) => anotherColor != null && anotherColor.Color.ToArgb() == Color.ToArgb();
            public int CompareTo(object obj) => 0;
            public Pen GetPen() => new Pen(Color, Width);
            public Brush GetBrush() => new SolidBrush(Color);
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            /// <summary>
            /// The XML members do nothing, so serializing a TestColor writes no content.
            /// </summary>
            public XmlSchema GetSchema() => null;
            public void ReadXml(XmlReader reader) { }
            public void WriteXml(XmlWriter writer) { }
        }

        /// <summary>
        /// Runs the action once the form is shown, then closes it.
        /// </summary>
        private static void ShowAndRun(Form form, Action action)
        {
            // ShowDialog blocks until the handler closes the form; the failure is caught there and
            // wrapped afterwards, so an assertion inside the action fails the test instead of
            // breaking the modal loop.
            Exception failure = null;
            form.Shown += (s, e) =>
            {
                try { action(); }
                catch (Exception ex) { failure = ex; }
                form.Close();
            };
            form.ShowDialog();
            if (failure != null)
            {
                throw new Exception("Failed while shown", failure);
            }
        }

        private static void Click(Form form, string buttonName)
        {
            // Private fields declared on a base class are not found this way, so the name must
            // belong to the form's own class.
            var button = (Button)form.GetType().GetField(buttonName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            button.PerformClick();
        }

        [Fact]
        public void SelectNetColorDialogReturnsPenColorShown()
        {
            using (var dialog = new SelectNetColorDialog(false, new DefaultColorBuilder()))
            {
                dialog.ColorEditMode = ColorEditMode.EditPen;
                // With TestColor as the color type, SelectedColor after closing casts to it and
                // keeps the color, width and dash style that were shown.
                dialog.SetColorType(typeof(TestColor));
                dialog.ShowColor(new TestColor(Color.FromArgb(10, 20, 30)) { Width = 3, Style = DashStyle.Dash });

                ShowAndRun(dialog, () => { });

                var selected = (TestColor)dialog.SelectedColor;
                Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), selected.Color.ToArgb());
                Assert.Equal(3, selected.Width);
                Assert.Equal(DashStyle.Dash, selected.Style);
            }
        }

        [Fact]
        public void EditColorSetDialogAddsAndMovesColors()
        {
            var colors = new BindingList<TestColor> { new TestColor(Color.Red) };
            using (var dialog = new EditColorSetDialog(false, new DefaultColorBuilder()))
            {
                dialog.SetDataSource(colors);
                ShowAndRun(dialog, () =>
                {
                    // The picker's color is added as the second entry; btnUp then moves it above
                    // red, so the list becomes [blue, red].
                    dialog.TabbedColorPicker.ShowColorInColorPicker(new TestColor(Color.Blue));
                    Click(dialog, "btnAdd");
                    Assert.Equal(2, colors.Count);
                    Click(dialog, "btnUp");
                });
            }

            Assert.Equal(Color.Blue.ToArgb(), colors[0].Color.ToArgb());
            Assert.Equal(Color.Red.ToArgb(), colors[1].Color.ToArgb());
        }

        [Fact]
        public void ColorHandlingRefusesValueEqualColors()
        {
            IList colors = new BindingList<TestColor> { new TestColor(Color.Red), new TestColor(Color.Green) };
            var utils = new ColorHandlingUtils(new DefaultColorBuilder());

            // Red exists, so adding it fails; replacing green with red fails for the same reason,
            // while replacing green with an equal green succeeds, so the replaced entry itself is
            // not treated as a duplicate.
            Assert.False(utils.TryAddColor(new TestColor(Color.Red), colors));
            Assert.False(utils.TryReplaceColor((IColor)colors[1], new TestColor(Color.Red), colors));
            Assert.True(utils.TryReplaceColor((IColor)colors[1], new TestColor(Color.Green), colors));

            // The import skips red as a duplicate and appends only blue, giving three entries with
            // blue last.
            utils.ImportNewColors(() => new IColor[] { new TestColor(Color.Red), new TestColor(Color.Blue) }, colors);
            Assert.Equal(3, colors.Count);
            Assert.Equal(Color.Blue.ToArgb(), ((IColor)colors[2]).Color.ToArgb());
        }

        [Fact]
        public void KnownColorsListLeavesOutSystemAndTransparentColors()
        {
            // Excludes colors with alpha under 255 and system colors, yet keeps named colors such
            // as Red.
            var colors = FixedColor.GetKnownColors(false);
            Assert.DoesNotContain(colors, c => c.Color.A < 255 || c.Color.IsSystemColor);
            Assert.Contains(colors, c => c.Color == Color.Red);
        }

        [Fact]
        public void HatchStyleComboBoxMapsFirstEntryToNoHatch()
        {
            using (var form = new Form())
            {
                var box = new HatchStyleComboBox();
                form.Controls.Add(box);
                ShowAndRun(form, () =>
                {
                    box.SelectedStyle = HatchStyle.Cross;
                    Assert.Equal(HatchStyle.Cross, box.SelectedStyle);
                    // Null maps to the first entry, index 0, and reading it back gives null.
                    box.SelectedStyle = null;
                    Assert.Equal(0, box.SelectedIndex);
                    Assert.Null(box.SelectedStyle);
                });
            }
        }

        [Fact]
        public void ColorNameListenersReadTheTypedName()
        {
            using (var control = new ColorPropertiesControl())
            {
                string heard = null;
                // When the ColorName event fires, the property already holds the typed text.
                control.PropertyChanged += (s, e) => { if (e.PropertyName == "ColorName") heard = control.ColorName; };
                var txtName = (TextBox)typeof(ColorPropertiesControl).GetField("txtName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
                txtName.Text = "Sky";
                Assert.Equal("Sky", heard);
            }
        }

        [Fact]
        public void PdfFileHoldsImageOnPageOfItsSize()
        {
            using (var bitmap = new Bitmap(96, 48))
            using (var stream = new MemoryStream())
            {
                // At 96 dpi, 96 by 48 pixels is 1 by 0.5 inches, which at 72 points per inch gives
                // the page box 72 by 36.
                bitmap.SetResolution(96, 96);
                PdfFile.FromImage(bitmap).WriteTo(stream);

                string pdf = Encoding.ASCII.GetString(stream.ToArray());
                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("/MediaBox [0 0 72 36]", pdf);
                Assert.Contains("/Subtype /Image", pdf);
            }
        }

        [Fact]
        public void ImageFileExtensionsConvertFromText()
        {
            // Spaces and case are ignored and JPEG maps to Jpg; ".png" is rejected, yet the out
            // value still becomes Png and an error text is given.
            Assert.True(ImageFileExtensionExtensions.TryConvertExportExtension(" JPEG ", out var export, out _));
            Assert.Equal(ImageFileExtension.Jpg, export);
            Assert.False(ImageFileExtensionExtensions.TryConvertExportExtension(".png", out export, out var failure));
            Assert.Equal(ImageFileExtension.Png, export);
            Assert.NotEmpty(failure);
            Assert.Equal("pdf", ImageFileExtension.Pdf.GetDisplayName());
        }
    }
}
