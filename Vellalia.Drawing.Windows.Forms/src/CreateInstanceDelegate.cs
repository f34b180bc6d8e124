namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Delegate definition which invokes Create* method in particular color descendant's type instance.
    /// </summary>
    public delegate IColor CreateInstanceDelegate();
}
