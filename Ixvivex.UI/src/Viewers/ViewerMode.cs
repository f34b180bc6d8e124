/*
 * Whether a viewer shows or edits values, and whether it handles one value or several.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Viewers
{
    [Experimental("Needs review.")]
    public enum ViewerMode
    {
        None = 0,

        ViewSingleValue = 1,
        ViewMultipleValues = 2,

        EditSingleValue = 3,
        EditMultipleValues = 4,
    }
}
