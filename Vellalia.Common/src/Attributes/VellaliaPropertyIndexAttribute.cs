/*
 * Repeatable property attribute holding one integer index in a public read-only field set by its
 * constructor.
 */
using System;

namespace Vellalia.Common.Attributes
{
	/// <summary>
	/// Summary description for VellaliaPropertyIndexAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property , AllowMultiple=true )]
	public sealed class VellaliaPropertyIndexAttribute : Attribute
	{
		public readonly int Index;

		public VellaliaPropertyIndexAttribute ( int index )
		{
			this.Index = index;
		}
	}
}
