/*
 * Binds the generic SQL persister to entities identified by int, passing the log provider to the
 * base.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Persistence.Internal
{

    [UsedImplicitly]
    public class DefaultSqlPersister : SqlPersister<IIdentifiable<int>, int>
    {
        public DefaultSqlPersister(ILogProvider logProvider)
            : base(logProvider)
        {
        }
    }

}
