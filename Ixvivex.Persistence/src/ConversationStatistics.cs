/*
 * Records a described time span and reports its length in milliseconds. All three values are fixed
 * at construction; the shorter constructors fill any missing time with DateTime.Now, so an
 * instance built without times has a span of about zero.
 */
using System;

namespace Ixvivex.Persistence
{
	public class ConversationStatistics : IConversationStatistics
	{
		#region Constructors

		public ConversationStatistics()
			: this( string.Empty )
		{
		}

		public ConversationStatistics( string description )
			: this( description, DateTime.Now )
		{
		}

		public ConversationStatistics( string description, DateTime startTime )
			: this( description, startTime, DateTime.Now )
		{
		}

		public ConversationStatistics( string description, DateTime startTime, DateTime endTime )
		{
			m_Description = description;

			m_StartedAt = startTime;
			m_EndedAt = endTime;
		}

		#endregion

		#region Instance Properties

		public int Duration
		{
			// Milliseconds of end minus start, negative if end comes first; Convert.ToInt32 rounds
			// half to even (2.5 ms gives 2) and throws OverflowException past about 24.8 days.
			get { return Convert.ToInt32( m_EndedAt.Subtract( m_StartedAt ).TotalMilliseconds ); }
		}

		public DateTime StartedAt
		{
			get { return m_StartedAt; }
		}

		public DateTime EndedAt
		{
			get { return m_EndedAt; }
		}

		public string Description
		{
			get { return m_Description; }
		}

		#endregion

		#region Fields

		private readonly DateTime m_StartedAt;
		private readonly DateTime m_EndedAt;
		private readonly string m_Description;

		#endregion
	}
}
