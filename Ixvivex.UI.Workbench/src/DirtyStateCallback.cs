/*
 * Callback signature that reports a workbench part together with its dirty flag.
 */
namespace Ixvivex.UI.Workbench
{
    public delegate void DirtyStateCallback(bool isDirty, IWorkbenchPart part);
}
