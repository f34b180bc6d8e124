/*
 * Event data that carries nothing beyond EventArgs; raising the event is the whole message.
 */
using System;

namespace Ixvivex.Core.Runtime {
	public class InitializedEventArgs : EventArgs {}
}
