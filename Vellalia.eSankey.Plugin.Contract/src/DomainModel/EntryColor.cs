/*
 * Immutable color value for an entry: an HTML color string, an optional hatch style number and a
 * hatch color, all stored without validation.
 */
namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public struct EntryColor
    {
        public EntryColor(string htmlColor, int? hatchStyle, string hatchHtmlColor)
        {
            HtmlColor = htmlColor;
            HatchStyle = hatchStyle;
            HatchHtmlColor = hatchHtmlColor;
        }

        public string HtmlColor { get; }
        public int? HatchStyle { get; }
        public string HatchHtmlColor { get; }
    }
}
