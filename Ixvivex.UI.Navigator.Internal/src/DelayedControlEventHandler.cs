using System;
using System.Windows.Forms;

namespace Ixvivex.UI.Navigator.Internal
{
	/// <summary>
	/// Runs handlers on the UI thread of a control after a delay. Events added while one is
	/// pending replace it, so a burst of events runs only its last handler once.
	/// </summary>
	internal sealed class DelayedControlEventHandler
	{
		#region Const

		private const int DefaultDelay = 250;

		#endregion

		#region Fields

		private readonly Control m_Control;
		private readonly Timer m_Timer;
		private readonly bool m_RestartOnEvent;
		private Action m_PendingHandler;

		#endregion

		public DelayedControlEventHandler(Control control)
			: this(control, DefaultDelay, false)
		{
		}

		/// <summary>
		/// With restartOnEvent each added event starts the delay again, so the handler runs only
		/// once the events have stopped for the delay; otherwise the delay runs from the first
		/// pending event.
		/// </summary>
		public DelayedControlEventHandler(Control control, int delay, bool restartOnEvent)
		{
			m_Control = control;
			m_RestartOnEvent = restartOnEvent;
			m_Timer = new Timer { Interval = delay };
			m_Timer.Tick += TimerTick;
			m_Control.Disposed += ControlDisposed;
		}

		public void AddEvent(Action handler)
		{
			m_PendingHandler = handler;
			if (m_RestartOnEvent)
			{
				m_Timer.Stop();
			}
			m_Timer.Start();
		}

		private void TimerTick(object sender, EventArgs e)
		{
			m_Timer.Stop();
			var handler = m_PendingHandler;
			m_PendingHandler = null;
			// The control may be torn down while the event waits; then the event is dropped.
			if (handler != null && !m_Control.IsDisposed)
			{
				handler();
			}
		}

		private void ControlDisposed(object sender, EventArgs e)
		{
			m_Timer.Stop();
			m_Timer.Dispose();
			m_PendingHandler = null;
		}
	}
}
