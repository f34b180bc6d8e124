using System;

namespace Vellalia.Common.Core
{
    public static class GetTypeExtensionMethods
    {
        /// <summary>
        /// Lets an object that implements IProvideType report a type other than its runtime type. A
        /// null obj throws from GetType.
        /// </summary>
        public static Type GetInstanceType(this Object obj)
        {
            return GetInstanceTypeCore(obj);
        }

        private static Type GetInstanceTypeCore(this Object obj)
        {
            IProvideType ipt = obj as IProvideType;
            if (ipt == null)
            {
                return obj.GetType();
            }
            else
            {
                return ipt.ProvidedType;
            }
        }
    }

}
