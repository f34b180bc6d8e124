namespace Ixvivex.Core.Utilities
{
    using System;

    /// <summary>
    /// Defines flags that control how ImplicitUseAttribute is going to affect the backing member.
    /// </summary>
    [Flags]
    public enum ImplicitUseFlags
    {
        /// <summary>
        /// Not to be implicitly used.
        /// </summary>
        Default = 0x00,

        /// <summary>
        /// The member's children are also deemed to be implicitly used.
        /// </summary>
        IncludeMembers = 0x01,
    }
}
