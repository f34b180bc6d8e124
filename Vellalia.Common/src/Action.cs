namespace Vellalia.Common
{
    /// <summary>
    /// Summary description for Action.
    /// </summary>
    public delegate void Action();
}
