/*
 * Guards a shared cache with a named system mutex: TryLockCache acquires it, and UnLockCache
 * releases it, closes it and forgets it.
 */
using System.Collections.Generic;
using System.Threading;

namespace Ixvivex.Core.Runtime.Internal {
    class LockCacheHelper {
        static readonly object m_LockObject = new object();
        readonly Dictionary<string, Mutex> m_Mutexes;
        const string CacheLockKey = "CacheLockKey";
        public LockCacheHelper() {
            m_Mutexes = new Dictionary<string, Mutex>();
        }
        public bool TryLockCache() {
            Mutex mutex;
            bool mutexWasLocked = false;
            lock(m_LockObject) {
                if(!m_Mutexes.TryGetValue(CacheLockKey, out mutex)) {
                    mutex = new Mutex(false, CacheLockKey);
                    m_Mutexes.Add(CacheLockKey, mutex);
                }
            }
            // Waits up to six times for 500 ms each, about 3 s in all, before returning false. An
            // AbandonedMutexException means the wait did acquire a mutex left unreleased by an
            // exited thread, so it counts as locked.
            for(int attempt = 0; attempt < 6; attempt++) {
                try {
                    mutexWasLocked = mutex.WaitOne(500);
                    if(mutexWasLocked) {
                        break;
                    }
                }
                catch(AbandonedMutexException) {
                    // mutex was abandoned, don't worry.
                    mutexWasLocked = true;
                    break;
                }
            }
            return mutexWasLocked;
        }
        /// <summary>
        /// Must run on the thread that acquired the lock, because Mutex.ReleaseMutex throws
        /// otherwise. Removing the handle means the next TryLockCache opens a new one.
        /// </summary>
        public void UnLockCache() {
            lock(m_LockObject) {
                Mutex mutex;
                if(m_Mutexes.TryGetValue(CacheLockKey, out mutex)) {
                    mutex.ReleaseMutex();
                    mutex.Close();
                    m_Mutexes.Remove(CacheLockKey);
                }
            }
        }
    }
}
