using System;
using System.Collections.Generic;

namespace Vellalia.LiveLinks.Windows.Forms
{
	/// <summary>
	/// This class allows for suspending an event.
	/// <para>Typical usage:</para>
	/// <code>
	/// using(new EventSuspender(UniqueEventId, suspendAction))
	/// {}
	/// </code>
	/// </summary>
	internal class EventSuspender : IDisposable
	{
		/// <summary>
		/// Static, so all suspenders share one count per id across the process. Two suspenders with
		/// the same id nest even when they belong to different objects.
		/// </summary>
		private static readonly Dictionary<string, int> m_SuspendLevelById = new Dictionary<string, int>();

		private readonly Action<bool> m_SuspendActionForTrueArgValue;
		private readonly string m_UniqueEventId;

		public EventSuspender(string uniqueEventId, Action<bool> suspendActionForTrueArgValue)
		{
			m_UniqueEventId = uniqueEventId;
			m_SuspendActionForTrueArgValue = suspendActionForTrueArgValue;

			int suspendLevel;
			if (!m_SuspendLevelById.TryGetValue(uniqueEventId, out suspendLevel))
			{
				suspendLevel = 0;
			}

			// If already suspended, action not run
			if (suspendLevel == 0)
			{
				// Only the outermost suspender for an id runs the action with true.
				m_SuspendActionForTrueArgValue.Invoke(true);
			}

			m_SuspendLevelById[uniqueEventId] = ++suspendLevel; // Increase suspend level count
		}

		public void Dispose()
		{
			int suspendLevel;
			if (!m_SuspendLevelById.TryGetValue(m_UniqueEventId, out suspendLevel))
			{
				// Each instance must be disposed exactly once. A second Dispose decrements the
				// shared count again.
				throw new InvalidOperationException("Failed to remove suspend level for unique event id " + m_UniqueEventId);
			}

			suspendLevel--;

			if (suspendLevel < 0)
			{
				throw new InvalidOperationException("Failed to decrement suspend level for unique event id " + m_UniqueEventId);
			}

			// Once we are back at 0, notify that we ended suspending
			if (suspendLevel == 0)
			{
				// The action runs with false only when the last nested suspender for the id is
				// disposed.
				m_SuspendActionForTrueArgValue.Invoke(false);
			}

			m_SuspendLevelById[m_UniqueEventId] = suspendLevel;
		}
	}
}
