/*
 * Command settings: a debug flag and the index of the uncategorized command category.
 */
namespace Ixvivex.Core.Runtime
{
    public interface IPlatformCommandsConfiguration
    {
        bool Debug { get; }

        int UncategorizedCommandCategoryIndex { get; }
    }
}
