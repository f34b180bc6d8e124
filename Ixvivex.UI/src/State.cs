using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI
{
    /// <summary>
    /// Lists the possible states of any object.
    /// </summary>
    [Experimental("Needs review.")]
    public enum State
    {
        /// <summary>
        /// Automatically assigned. Unspecified returns false upon negation or truth checking.
        /// </summary>
        Unspecified,

        /// <summary>
        /// Will be converted to true by the <see cref="ActionService"/> if one provides
        /// a plugin/configuration to retarget an action adapted as checked radio button.
        /// </summary>
        Checked,

        /// <summary>
        /// Will be converted to false by the <see cref="ActionService"/> if one provides
        /// a plugin/configuration to retarget an action adapted as checked radio button.
        /// </summary>
		Unchecked,
    }
}
