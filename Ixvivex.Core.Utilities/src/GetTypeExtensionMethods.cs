/*
 * Returns the type an object reports through IProvideType.ProvidedType when it implements that
 * interface, and its runtime type otherwise.
 */
using System;

namespace Ixvivex.Core.Utilities
{
	public static class GetTypeExtensionMethods
	{
		public static Type GetInstanceType(this object obj)
		{
			return obj.GetInstanceTypeCore();
		}

		private static Type GetInstanceTypeCore(this object obj)
		{
			var provideTypeObj = obj as IProvideType;
			if (provideTypeObj != null)
			{
				return provideTypeObj.ProvidedType;
			}
			return obj.GetType();
		}
	}
}
