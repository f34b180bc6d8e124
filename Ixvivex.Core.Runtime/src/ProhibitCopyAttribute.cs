#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// This attribute can be used to decorate classes and properties so that they can not be copied by the copy manager.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification = "Inheritance allowed and used.")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ProhibitCopyAttribute : Attribute
    {
    }
}
