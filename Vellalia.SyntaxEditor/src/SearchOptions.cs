/*
 * Bit flags combined with OR. Code tests a flag with (options & flag) == flag; for example, 0x0009
 * means a case-sensitive regular expression search.
 */
using System;

namespace Vellalia.SyntaxEditor
{
    [Flags]
    public enum SearchOptions
    {
        None = 0x0000,
        CaseSensitive = 0x0001,
        WholeWordsOnly = 0x0004,
        UseRegularExpressions = 0x0008,
        BackwardSearch = 0x0010,
        SelectionOnly = 0x0020,
        EntireScope = 0x0040,
        PromptOnReplace = 0x0080
    }
}
