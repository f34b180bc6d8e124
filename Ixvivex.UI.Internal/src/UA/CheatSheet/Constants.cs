/*
 * Holds string keys for the cheat sheet code: a persisted recent-files name and a command id.
 */
namespace Ixvivex.UI.Internal.UA.CheatSheet
{
    public static class Constants
    {
        public const string PersistenedFileName = "Ixvivex.UI.Internal.UA.CheatSheet.recentFiles";

        public const string PersistingSimpleNewNHibernateStoreCommandId =
            "Ixvivex.UI.Internal.UA.CheatSheet.commands.persistingSimpleNewNHibernateStore";
    }
}
