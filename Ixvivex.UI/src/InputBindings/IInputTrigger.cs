using System;

namespace Ixvivex.UI.InputBindings
{
    /// <summary>
    /// A trigger (for example a key) that activates an input binding. Triggers can be ordered.
    /// </summary>
    public interface IInputTrigger : IComparable<IInputTrigger>
    {
    }
}
