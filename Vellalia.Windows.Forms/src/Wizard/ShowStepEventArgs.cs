using System;

namespace Vellalia.Windows.Forms.Wizard
{
	/// <summary>
	/// Tells a step in which direction the wizard came to it when it is shown.
	/// </summary>
	public class ShowStepEventArgs : EventArgs
	{
		private readonly StepDirection m_Direction;

		public ShowStepEventArgs(StepDirection direction)
		{
			m_Direction = direction;
		}

		public StepDirection Direction
		{
			get { return m_Direction; }
		}
	}
}
