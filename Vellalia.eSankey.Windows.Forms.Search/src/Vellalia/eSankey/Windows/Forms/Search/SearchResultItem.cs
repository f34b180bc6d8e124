using Northwoods.Go;

namespace Vellalia.eSankey.Windows.Forms.Search
{
    /// <summary>
    /// One match of a search: the object to focus, the diagram object to jump to, and the text
    /// shown for the match (with an optional extra text, e.g. the owning process's title).
    /// </summary>
    public class SearchResultItem
    {
        public SearchResultItem(object focusTarget, GoObject jumpTarget, string text)
            : this(focusTarget, jumpTarget, text, string.Empty)
        {
        }

        public SearchResultItem(object focusTarget, GoObject jumpTarget, string text, string extraText)
        {
            FocusTarget = focusTarget;
            JumpTarget = jumpTarget;
            Text = text;
            ExtraText = extraText;
        }

        public object FocusTarget { get; }

        public GoObject JumpTarget { get; }

        public string Text { get; }

        public string ExtraText { get; }
    }
}
