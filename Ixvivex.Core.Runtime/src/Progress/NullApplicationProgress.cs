using System;

namespace Ixvivex.Core.Runtime.Progress {
	/// <summary>
	/// This implementation is mainly thought for tests and command line based applications but it can also be used in situations
	/// where the kernel is not yet prepared for any progress reporting. To avoid this null object would be useful.
	/// </summary>
	public class NullApplicationProgress : IApplicationProgress {
		#region INamed Members

		public string Id {
			get { return "Ixvivex.Runtime.NullApplicationProgress"; }
		}

		#endregion

		#region IProgressService Members

		/// <summary>
		/// Create a new progress monitor. <c>OperationProgress</c> instances created by this method <i>must</i> be explicitly closed 
		/// by invoking <see cref="IOperationProgress.Close"/> when the caller is done using them.
		/// </summary>
		/// <param name="operationId">The operation id to use for tracking the new monitor. In simple use cases this operation
		/// id may be the same for all monitors. This typically indicates that a particular progress control is to be used when
		/// showing the progress.</param>
		/// <param name="settings">configures the returned progress monitor's behavior.</param>
		/// <returns>A new progress monitor.</returns>
		public IOperationProgress CreateOperationProgress(string operationId, IOperationProgressSettings settings) {
			// Each call returns a fresh monitor that nothing tracks, so closing it only raises its
			// own OnClosed event.
			return new NullOperationProgress(operationId, settings);
		}

		/// <summary>
		/// Create a new progress monitor. <c>OperationProgress</c> instances created by this method <i>must</i> be explicitly closed 
		/// by invoking <see cref="IOperationProgress.Close"/> when the caller is done using them.
		/// </summary>
		/// <param name="operationId">The operation id to use for tracking the new monitor. In simple use cases this operation
		/// id may be the same for all monitors. This typically indicates that a particular progress control is to be used when
		/// showing the progress.</param>
		/// <returns>A new progress monitor</returns>
		public IOperationProgress CreateOperationProgress(string operationId) {
			return new NullOperationProgress(operationId);
		}

		#endregion

		#region IProgressTracker Members

		/// <summary>
		/// This holds no state, so Close and Dispose are no-ops and can be called any number of
		/// times.
		/// </summary>
		public void Close() { }

		public IApplicationProgressSuppressor CreateSuppressor() {
			// The callback is empty, so disposing the suppressor only marks it disposed and
			// changes nothing else.
			return new ApplicationProgressSuppressor(() => { });
		}

		#endregion

		#region IDisposable Members

		public void Dispose() { }

		#endregion
	}
}
