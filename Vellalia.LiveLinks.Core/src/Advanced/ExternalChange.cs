/*
 * Adds two liveness flags that derived types must store, and narrows Matches so a change matches
 * only another ExternalChange whose base fields and both flags agree.
 */
using System;

namespace Vellalia.LiveLinks.Advanced
{
	public abstract class ExternalChange : Change
	{
		protected ExternalChange(LiveLinkSource source)
			: base(source) {}

		public abstract bool ResourceIsLive { get; internal set; }

		public abstract bool ValueIsLive { get; internal set; }

		public override bool Matches(Change other)
		{
			ExternalChange externalChange = other as ExternalChange;
			if (externalChange == null)
			{
				return false;
			}
			return base.Matches(other) &&
				ResourceIsLive.Equals(externalChange.ResourceIsLive) &&
				ValueIsLive.Equals(externalChange.ValueIsLive);
		}
	}
}
