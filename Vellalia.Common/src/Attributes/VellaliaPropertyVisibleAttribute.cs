/*
 * Repeatable property attribute carrying one visibility flag, set once by its constructor and read
 * through a public read-only field.
 */
using System;

namespace Vellalia.Common.Attributes
{
	/// <summary>
	/// Summary description for VellaliaPropertyVisibleAttribute.
	/// </summary>
	[AttributeUsage ( AttributeTargets.Property , AllowMultiple=true )]
	public sealed class VellaliaPropertyVisibleAttribute : Attribute
	{
		public readonly  bool Visible;

		public VellaliaPropertyVisibleAttribute ( bool visible )
		{
			this.Visible = visible;
		}
	}
}
