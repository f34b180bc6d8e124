using System;

namespace Ixvivex.Core.Runtime.Globalization
{
    /// <summary>
    /// Marks a property whose value is shown to the user (and therefore localized).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class UserDisplayableAttribute : Attribute
    {
    }
}
