// ColorListBox, ColorPreviewPanel and ColorPropertiesControl import this namespace; the drawing
// helpers they use (GraphUtils, GraphCalculation) are in this assembly, so it holds no types.
namespace Vellalia.Common.Core.Drawing
{
}
