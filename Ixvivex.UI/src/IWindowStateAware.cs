namespace Ixvivex.UI
{
    /// <summary>
    /// Defines an interface for window state aware objects.
    /// 
    /// Be careful! This interface is likely to get moved to other assemblies.
    /// </summary>
    public interface IWindowStateAware
    {
        /// <summary>
        /// true, if it is minimized, otherwise false.
        /// </summary>
        bool IsMinimized { get; }
    }
}
