/*
 * Carries one report from an external change tracker: all tracked sources, the sources added and
 * removed for this report, the detected changes, and whether a check was triggered or the tracker
 * was disposed. Code in the same assembly fills it through the internal add methods and setters;
 * outside callers can only read. Each list is allocated on its first add, and every getter falls
 * back to a shared empty array, so readers never see null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalia.LiveLinks.Advanced
{
	public class ExternalChangeTrackerChangedEventArgs : EventArgs
	{
		private static readonly IEnumerable<LiveLinkSource> m_EmptySources = new LiveLinkSource[0];
		private static readonly IEnumerable<ExternalChange> m_EmptyChanges = new ExternalChange[0];

		private List<LiveLinkSource> m_NewlyTrackedSources;
		private List<LiveLinkSource> m_NewlyUntrackedSources;
		private IEnumerable<LiveLinkSource> m_TrackedSources;
		private List<ExternalChange> m_Changes;

		public ExternalChangeTrackerChangedEventArgs()
		{}

		public bool CheckForChangesTriggered { get; internal set; }

		public IEnumerable<LiveLinkSource> SourcesStartedToTrack
		{
			get { return m_NewlyTrackedSources ?? m_EmptySources; }
		}

		public IEnumerable<LiveLinkSource> SourcesStoppedToTrack
		{
			get { return m_NewlyUntrackedSources ?? m_EmptySources; }
		}

		public IEnumerable<LiveLinkSource> TrackedSources
		{
			get { return m_TrackedSources ?? m_EmptySources; }
			internal set { m_TrackedSources = value; }
		}

		public IEnumerable<ExternalChange> Changes
		{
			get { return m_Changes ?? m_EmptyChanges; }
		}

		public bool TrackerDisposed { get; internal set; }

		public override string ToString()
		{
			// Example: 5 tracked, 1 added, 0 removed, 2 changes and no trigger give "5 sources, 1
			// added, 0 removed, 2 changes detected (check was not triggered).".
			return String.Format("{0} sources, {1} added, {2} removed, {3} changes detected (check was {4}triggered).",
				TrackedSources.Count(),
				SourcesStartedToTrack.Count(),
				SourcesStoppedToTrack.Count(),
				Changes.Count(),
				CheckForChangesTriggered ? string.Empty : "not ");
		}

		internal void AddChange(ExternalChange change)
		{
			if (m_Changes == null)
			{
				m_Changes = new List<ExternalChange>();
			}
			m_Changes.Add(change);
		}

		internal void StartedTracking(LiveLinkSource source)
		{
			if (m_NewlyTrackedSources == null)
			{
				m_NewlyTrackedSources = new List<LiveLinkSource>();
			}
			m_NewlyTrackedSources.Add(source);
		}

		internal void StoppedTracking(LiveLinkSource source)
		{
			if (m_NewlyUntrackedSources == null)
			{
				m_NewlyUntrackedSources = new List<LiveLinkSource>();
			}
			m_NewlyUntrackedSources.Add(source);
		}
	}
}
