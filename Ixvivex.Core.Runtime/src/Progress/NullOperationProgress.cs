/*
 * A progress monitor that only stores what it is given and displays nothing. Its properties keep
 * whatever is assigned to them, Increment adds to Value, and Close raises OnClosed.
 */
using System;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Progress {
	/// <summary>
	/// Empty, but valid implementation to be used in tests.
	/// </summary>
	public class NullOperationProgress : IOperationProgress {
		public NullOperationProgress(string operationId) {
			OperationId = operationId;
		}

		public NullOperationProgress(string operationId, IOperationProgressSettings settings) {
			OperationId = operationId;
			// The one-argument constructor leaves Settings null; only this overload sets it.
			Settings = settings;
		}

		#region IDisposable Members

		public void Dispose() { }

		#endregion

		#region IOperationProgress Members

		public int Maximum { get; set; }

		public int Minimum { get; set; }

		public string OperationId { get; private set; }

		public string Text { get; set; }

		public string Title { get; set; }

		public int Value { get; set; }

		public ProgressStyle Style { get; set; }

		/// <summary>
		/// Empty implementation.
		/// </summary>
		public IOperationProgressSettings Settings { get; private set; }

		public void Increment(int amount) {
			// Value is not kept between Minimum and Maximum; for example, Value 95 with Maximum
			// 100 followed by Increment(10) gives 105.
			Value += amount;
		}

		public void Increment(int amount, string text) {
			Text = text;
			Increment(amount);
		}

		public void Close() {
			// No closed state is kept, so every call raises OnClosed again; Dispose does not call
			// Close, so only an explicit Close raises the event.
			OnClosed.InvokeSafe(this, new EventArgs());
		}

		public event EventHandler<EventArgs> OnClosed;

		#endregion
	}
}
