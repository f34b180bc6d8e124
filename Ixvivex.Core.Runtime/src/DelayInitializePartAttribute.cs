using System;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Marks a part that initializes itself only when it is first used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DelayInitializePartAttribute : Attribute
    {
    }
}
