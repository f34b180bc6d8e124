/*
 * Typed Guid identifier for frames, built on AggregateId.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.Frames
{
	public class FrameId: AggregateId
	{
		public FrameId(Guid id): base(id)
		{}
	}
}
