/*
 * Returns the type an object reports through IProvideType.ProvidedType, and falls back to its
 * runtime GetType() for any other object.
 */
using System;

namespace Vellalia.Common.Core
{
    public static class GetTypeExtensionMethods
    {
        public static Type GetInstanceType(this Object obj)
        {
            return GetInstanceTypeCore(obj);
        }

        private static Type GetInstanceTypeCore(this Object obj)
        {
            IProvideType typeProvider = obj as IProvideType;
            if (typeProvider == null)
            {
                // A null obj reaches this line, and GetType then throws NullReferenceException.
                return obj.GetType();
            }
            else
            {
                return typeProvider.ProvidedType;
            }
        }
    }

}
