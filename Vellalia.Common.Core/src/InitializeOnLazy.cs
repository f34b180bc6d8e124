/*
 * A two-valued enum in which Always is zero and therefore the default value.
 */
namespace Vellalia.Common.Core
{
    public enum InitializeOnLazy
    {
        Always = 0,
        Never = 1
    }

}
