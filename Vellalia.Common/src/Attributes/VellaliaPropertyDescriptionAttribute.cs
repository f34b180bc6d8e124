/*
 * Repeatable property attribute holding one description string, stored exactly as given, null
 * included, in a public read-only field.
 */
using System;

namespace Vellalia.Common.Attributes
{
	/// <summary>
	/// Summary description for VellaliaPropertyDescriptionAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property , AllowMultiple=true )]
	public sealed class VellaliaPropertyDescriptionAttribute : Attribute
	{
		public readonly string Description;

		public VellaliaPropertyDescriptionAttribute ( string description )
		{
			this.Description = description;
		}
	}
}
