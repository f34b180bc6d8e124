using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Ixvivex.Persistence.Internal.Database.Firebird;
using Ixvivex.Persistence.Internal.Database.Sqlite;
using Ixvivex.Persistence.Internal.Resources;

namespace Ixvivex.Persistence.Internal
{

	/// <summary>
	/// Holds named system-wide mutexes so one process at a time owns an embedded database file.
	/// </summary>
	public class LockFileHelper : ILockFileHelper
	{

		/// <summary>
		/// The mutexes, keyed by the normalized file path.
		/// </summary>
		private readonly Dictionary<string, Mutex> m_Mutexe = new Dictionary<string, Mutex>();

		/// <summary>
		/// Tries to lock the database file of the store exclusively.
		/// </summary>
		/// <param name="database">File for which the check needs to be done.</param>
		/// <returns>Returns true if the lock could be acquired, false if no store was given or the lock could not be acquired.</returns>
		public bool TryLockFile(NHibernateStoreConfiguration database)
		{
			if (database == null)
			{
				return false;
			}

			string fileName = GetFileNameFromStoreConfiguration(database);
			return TryLockFile(fileName);
		}

		/// <summary>
		/// Gets the file name of the store.
		/// </summary>
		/// <param name="database">The file name will be extracted from this store.</param>
		/// <returns>The file name of the store.</returns>
		/// <exception cref="System.InvalidOperationException">Exception will be thrown if the store is neither a firebird or an sqlite store.</exception>
		private static string GetFileNameFromStoreConfiguration(NHibernateStoreConfiguration database)
		{
			// Only SQLite and Firebird stores map to a file; any other provider throws.
			if (database.StoreProvider == "ixvivex.persistence.database.sqliteStore")
			{
				string fileName;
				if (!SqliteStore.TryGetDatabaseFileFromConnectionString(database.ConnectionString, out fileName))
				{
					throw new ArgumentException(@"Configuration does not contain a valid connection string.", nameof(database));
				}
				return fileName;
			}
			if (database.StoreProvider == "ixvivex.persistence.database.firebirdStore")
			{
				string fileName;
				if (!FirebirdStore.TryGetDatabaseFileFromConnectionString(database.ConnectionString, out fileName))
				{
					throw new ArgumentException(@"Configuration does not contain a valid connection string.", nameof(database));
				}
				return fileName;
			}
			throw new InvalidOperationException(Messages.GetFileNameFromStoreConfigurationCurrentlyOnlyForSQLiteAndFirebird);
		}

		/// <summary>
		/// Ersetzt in einer Pfadangabe Leerzeichen und unerlaubte Zeichen durch Unterstriche,
		/// entfernt führende und abschließende Backslashes und wandelt das Ergebnis
		/// in Kleinbuchstaben um.
		/// </summary>
		/// <param name="fileName">Der umzuwandelnde Dateiname.</param>
		/// <returns>Modified string</returns>
		private static string PathToKey(string fileName)
		{
			// Mutex names cannot hold a backslash, so separators and other invalid file name
			// characters become underscores, and lower case makes paths differing only in case
			// share one lock.
			fileName = fileName.Replace(' ', '_');
			fileName = fileName.Trim('\\');
			fileName = Path.GetInvalidFileNameChars().Aggregate(fileName, (current, c) => current.Replace(c, '_'));
			return fileName.ToLowerInvariant();
		}


		/// <summary>
		/// Versucht ein File exklusiv zu locken.
		/// </summary>
		/// <param name="fileNameToLock">the file to lock.</param>
		/// <returns><c>true</c> if the lock was acquired, <c>false</c> otherwise.</returns>
		private bool TryLockFile(string fileNameToLock)
		{
			Mutex mutex;
			// The same path always maps to the same key, so the lock and unlock of one file meet
			// in the dictionary.
			string key = PathToKey(fileNameToLock);

			if (!m_Mutexe.TryGetValue(key, out mutex))
			{
				// Not created as owned; ownership comes only from WaitOne below.
				mutex = new Mutex(false, key);
				m_Mutexe.Add(key, mutex);
			}

			bool lockFile = false;
			// At most three waits of 500 ms, so a held lock makes this return false after about
			// 1.5 s.
			for (int i = 0; i < 3; ++i)
			{
				try
				{
					// An abandoned mutex throws here yet the thread then owns it, so the catch below
					// counts it as locked.
					lockFile = mutex.WaitOne(500);
					if (lockFile)
					{
						break;
					}
				}
				catch (AbandonedMutexException)
				{
					// this mutex has been orphaned (this can happen if an excption was thrown before the release was reached.) So take it
					lockFile = true;
					break;
				}
			}
			return lockFile;
		}

		/// <summary>
		///     releases the file for other processe.
		/// </summary>
		/// <param name="fileNameToUnlock">the file which should be released.</param>
		private void UnLockFile(string fileNameToUnlock)
		{
			Mutex mutex;
			string key = PathToKey(fileNameToUnlock);
			// Unknown keys are ignored, so unlocking a file never locked here does nothing.
			if (m_Mutexe.TryGetValue(key, out mutex))
			{
				// ReleaseMutex must run on the thread that acquired the lock.
				mutex.ReleaseMutex();
				mutex.Close();
				// Removal means a later lock of the same file creates a fresh handle.
				_ = m_Mutexe.Remove(key);
			}
		}

		public void UnLockFile(NHibernateStoreConfiguration database)
		{
			// check parameter...
			if (database == null)
			{
				throw new ArgumentNullException(nameof(database));
			}

			string fileName = GetFileNameFromStoreConfiguration(database);
			UnLockFile(fileName);
		}

		/// <summary>
		/// Probes by locking and at once unlocking; true means some other owner holds it. The path
		/// is used as given, not read from a store configuration.
		/// </summary>
		public bool IsFileLocked(string filename)
		{
			string key = PathToKey(filename);
			bool known = m_Mutexe.ContainsKey(key);
			if (TryLockFile(filename))
			{
				if (known)
				{
					m_Mutexe[key].ReleaseMutex();
				}
				else
				{
					UnLockFile(filename);
				}
				return false;
			}
			return true;
		}

	}

}
