/*
 * Holds a fixed record of one message bus suspension. The constructor stores the flags, processing
 * time and start date it is given and works out the duration once, and the properties only return
 * those stored values.
 */
using System;

using Ixvivex.DomainModel.MessageBus;

namespace Ixvivex.Persistence.Internal
{	
	public class MessageBusSuspensionStatistics : IMessageBusSuspensionStatistics
	{
		private readonly bool m_EventsDiscarded;
		private readonly int m_Duration;
		private readonly DateTime m_StartDate;
		private readonly bool m_IsSubsequentSuspension;
		private readonly int m_ProcessingTime;

		public MessageBusSuspensionStatistics( bool eventsDiscarded, int processingTime, DateTime startDate,
			bool isSubsequentSuspension )
		{
			m_EventsDiscarded = eventsDiscarded;
			m_ProcessingTime = processingTime;
			m_StartDate = startDate;
			m_IsSubsequentSuspension = isSubsequentSuspension;
			// The duration is measured once, in milliseconds, from startDate to the local clock
			// (DateTime.Now) and rounded. For example, a start 1500.6 ms earlier gives 1501.
			m_Duration = (int)Math.Round( DateTime.Now.Subtract( startDate ).TotalMilliseconds );
		}


		#region IMessageBusSuspensionStatistics Members

		public bool EventsDiscarded
		{
			get { return m_EventsDiscarded; }
		}

		public int Duration
		{
			get { return m_Duration; }
		}

		public DateTime StartDate
		{
			get { return m_StartDate; }
		}

		public bool IsSubsequentSuspension
		{
			get { return m_IsSubsequentSuspension; }
		}

		public int EventProcessingTime
		{
			get { return m_ProcessingTime; }
		}

        #endregion
	}
}
