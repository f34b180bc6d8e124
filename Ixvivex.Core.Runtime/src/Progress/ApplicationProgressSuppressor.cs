/*
 * Runs a supplied callback the first time it is disposed; any later Dispose call does nothing.
 */
using System;
using JetBrains.Annotations;

namespace Ixvivex.Core.Runtime.Progress {
	public sealed class ApplicationProgressSuppressor : IApplicationProgressSuppressor {
		private bool m_Disposed;
		private readonly Action m_OnDispose;
		
		public ApplicationProgressSuppressor([NotNull] Action onDispose) {
			m_OnDispose = onDispose;
		}


		public void Dispose() {
			if (!m_Disposed) {
				// The flag is set before the callback runs, so a callback that throws, or that
				// disposes this object again, cannot cause a second run.
				m_Disposed = true;
				m_OnDispose.Invoke();
			}
		}
	}
}
