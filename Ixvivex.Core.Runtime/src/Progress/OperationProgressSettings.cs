namespace Ixvivex.Core.Runtime.Progress {

	/// <summary>
	/// Describes how progress shall be presented.
	/// <seealso cref="IOperationProgress.Settings"/>
	/// <seealso cref="IOperationProgressSettings"/>
	/// </summary>
	public sealed class OperationProgressSettings : IOperationProgressSettings {
		#region Constructor

		/// <summary>
		/// By default, display is delayed by 1500 ms, that is, 1.5 seconds.
		/// </summary>
		public OperationProgressSettings() {
			DelayDisplay = true;
			DelayDisplayMilliseconds = 1500;
		}

		#endregion

		#region Implementation of IOperationProgressDisplayConfiguration

		/// <summary>
		/// <see cref="IOperationProgressSettings.DelayDisplay"/>
		/// </summary>
		public bool DelayDisplay { get; set; }

		/// <summary>
		/// <see cref="IOperationProgressSettings.DelayDisplayMilliseconds"/>
		/// </summary>
		public int DelayDisplayMilliseconds { get; set; }

		#endregion
	}
}
