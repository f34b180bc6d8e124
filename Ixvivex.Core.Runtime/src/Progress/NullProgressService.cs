using System;

namespace Ixvivex.Core.Runtime.Progress {

	/// <summary>
	/// Empty, but valid implementation to be used in tests.
	/// </summary>
	public class NullProgressService : IProgressService {
		/// <summary>
		/// <see cref="IProgressService.CreateOperationProgress(string,IOperationProgressSettings)"/>
		/// </summary>
		public IOperationProgress CreateOperationProgress(string operationId, IOperationProgressSettings settings) {
			return new NullOperationProgress(operationId, settings);
		}

		/// <summary>
		/// <see cref="IProgressService.CreateOperationProgress(string)"/>
		/// </summary>
		public IOperationProgress CreateOperationProgress(string operationId) {
			return new NullOperationProgress(operationId);
		}

		/// <summary>
		/// Title and text are ignored. Close runs even when the action throws, and the exception
		/// still propagates.
		/// </summary>
		public void WithSimpleMarqueeProgress(string operationId, string title, string text, Action<IOperationProgress> action) {
			var operationProgress = CreateOperationProgress(operationId);
			try {
				action(operationProgress);
			}
			finally {
				operationProgress.Close();
			}
		}
	}
}
