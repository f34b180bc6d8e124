/*
 * Input trigger that compares equal to every other trigger, because CompareTo always returns zero.
 */
using System;
using Ixvivex.UI.InputBindings;

namespace Ixvivex.UI.Internal.InputBindings
{
	internal sealed class KeyTrigger : IInputTrigger
	{
		#region IComparable<IInputTrigger> implementation

		public int CompareTo(IInputTrigger other)
		{
			return 0;
		}

		#endregion

	}
}
