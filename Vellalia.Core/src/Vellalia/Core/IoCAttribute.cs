/*
 * Defines a marker attribute with no data; without an AttributeUsage declaration, it can go on any
 * target, once each.
 */
using System;

namespace Vellalia.Core
{

	public class IoCAttribute: Attribute
	{

		public IoCAttribute()
		{
		}

	}

}
