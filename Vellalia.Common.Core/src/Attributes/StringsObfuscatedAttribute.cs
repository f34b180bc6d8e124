/*
 * Declares a method attribute that carries no data and may be repeated.
 */
using System;

namespace Vellalia.Common.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class StringsObfuscatedAttribute : Attribute { }
}
