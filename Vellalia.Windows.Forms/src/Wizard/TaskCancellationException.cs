using System;
using System.Runtime.Serialization;

namespace Vellalia.Windows.Forms.Wizard
{
	/// <summary>
	/// Thrown out of a running wizard task when the user has cancelled its worker.
	/// </summary>
	[Serializable]
	public class TaskCancellationException : Exception
	{
		public TaskCancellationException(string message) : base(message)
		{
		}

		protected TaskCancellationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
