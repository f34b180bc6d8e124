namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Brings a part back that was closed or hidden (the page service does so for view parts).
    /// </summary>
    public interface IResurrectionSupport<in T>
    {
        void Resurrect(T part);
    }
}
