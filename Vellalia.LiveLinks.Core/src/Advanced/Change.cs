/*
 * Records the outcome of processing one live-link source: an optional new source, value and state,
 * plus any failure texts and exceptions gathered on the way. Setting ChangedValue or ChangedState
 * also raises the matching flag, so a change assigned null can be told apart from one never
 * assigned. The error lists are created on the first add; until then the getters return shared
 * empty arrays, so readers never get null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.LiveLinks.Advanced
{
	public class Change
	{
		private static readonly IEnumerable<Exception> m_EmptyExceptions = new Exception[0];
		private static readonly IEnumerable<string> m_EmptyFailures = new string[0];

		private List<Exception> m_Exceptions;
		private List<string> m_Failures;
		private LiveLinkState m_ChangedState;
		private object m_ChangedValue;

		protected Change(LiveLinkSource source)
		{
			Source = source;
			ChangedSource = source;
		}

		public IEnumerable<Exception> Exceptions
		{
			get { return m_Exceptions ?? m_EmptyExceptions; }
		}

		public IEnumerable<string> Failures
		{
			get { return m_Failures ?? m_EmptyFailures; }
		}

		public LiveLinkSource Source { get; private set; }

		public LiveLinkSource ChangedSource { get; set; }

		public bool SourceChanged
		{
			// Right after construction both properties hold the same source, so this stays false
			// until ChangedSource is reassigned.
			get { return Source != ChangedSource; }
		}

		public bool HasErrors
		{
			get { return Exceptions.Any() || Failures.Any(); }
		}

		public object ChangedValue
		{
			get { return m_ChangedValue; }
			set
			{
				m_ChangedValue = value;
				ValueChanged = true;
			}
		}

		public bool ValueChanged { get; private set; }

		public bool StateChanged { get; private set; }

		public LiveLinkState ChangedState
		{
			get { return m_ChangedState; }
			set
			{
				m_ChangedState = value;
				StateChanged = true;
			}
		}

		public void AddFailure(string failure)
		{
			if (m_Failures == null)
			{
				m_Failures = new List<string>();
			}
			m_Failures.Add(failure);
		}

		public void AddException(Exception exception)
		{
			if(m_Exceptions == null)
			{
				m_Exceptions = new List<Exception>();
			}
			m_Exceptions.Add(exception);
		}

		public virtual bool Matches(Change other)
		{
			if (other == null)
			{
				return false;
			}
			if (object.ReferenceEquals(this, other))
			{
				return true;
			}
			// Errors are compared only by whether any exist, not by their content, and
			// ChangedState and StateChanged take no part, so two changes that differ only in state
			// still match.
			return Source.Equals(other.Source) &&
				ChangedSource.Equals(other.ChangedSource) &&
				object.Equals(ChangedValue, other.ChangedValue) &&
				HasErrors.Equals(other.HasErrors) && ValueChanged.Equals(other.ValueChanged);
		}
	}
}
