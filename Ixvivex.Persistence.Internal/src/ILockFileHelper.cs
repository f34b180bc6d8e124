/*
 * Checks whether a file is locked, and tries to take or release a store configuration's lock.
 */
namespace Ixvivex.Persistence.Internal
{
    public interface ILockFileHelper
    {
        bool IsFileLocked(string filename);
        void UnLockFile(NHibernateStoreConfiguration database);
        bool TryLockFile(NHibernateStoreConfiguration database);
    }
}
