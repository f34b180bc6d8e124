#region Using Directives

using System;

using Ixvivex.Core.Runtime.CodeAnalysis;
#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// This attribute is used to decorate dependencies on other types within a type that are optional.
    /// The purpose is to use it in conjunction with Pico Containers <see cref="GuardedPropertyInjectionContainerAdapter"/>
    /// to avoid impacting client code.
    /// </summary>
    [Stable]
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public sealed class OptionalDependencyAttribute : Attribute
    {
    }
}
