using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// This Interface provides an extension of selections for text. The most common widgets using this appearance are editors.
    /// </summary>
    [Experimental("Needs review.")]
    public interface ITextSelection : ISelection
    {
        /// <summary>
        /// Gets the offset from the beginning of the container the text is inside to the first symbol of the selected text.
        /// </summary>
        int Offset { get; }

        /// <summary>
        /// Gets the length of the text.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets the line of text where the text starts.
        /// </summary>
        int StartLine { get; }

        /// <summary>
        /// Gets the line of text where the text ends.
        /// </summary>
        int EndLine { get; }

        /// <summary>
        /// Gets the text of this selection.
        /// </summary>
        string Text { get; }
    }
}
