using System;

namespace Vellalia.Common.Attributes
{
    /// <summary>
    /// Attribute needed for secure string obfuscation
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class StringsObfuscatedAttribute : Attribute
    {
        public StringsObfuscatedAttribute()
            : base()
        {
        }
    }
}
