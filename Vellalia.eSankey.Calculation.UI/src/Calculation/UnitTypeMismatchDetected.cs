/*
 * A data-less application event signalling that a unit type mismatch was detected.
 */
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
	public class UnitTypeMismatchDetected : ApplicationEvent
	{
		public UnitTypeMismatchDetected()
		{
		}
	}
}
