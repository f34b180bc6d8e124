/*
 * Identifier strings for the persistence UI, all built from one shared prefix, including a
 * consistency-check command.
 */
namespace Ixvivex.Persistence.UI
{
    public static class Constants
    {
        public const string Api = "ixvivex.persistence.ui";
        public const string Internal = Api + ".internal";

        public const string CheckSqliteDbConsistencyCommand = Api + ".commands.checkSqliteConsistency";
    }
}
