using System;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Marks a property whose value identifies its object (e.g. for equality).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class IdentificationValueAttribute : Attribute
    {
    }
}
