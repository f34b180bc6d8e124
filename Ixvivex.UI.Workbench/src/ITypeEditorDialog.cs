namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// A dialog that edits a single value. SetEditValue supplies the start value, and Value returns
    /// the result.
    /// </summary>
    public interface ITypeEditorDialog
    {
        object Value { get; } 

        /// <summary>
        /// Sets the value shown in the dialog.
        /// </summary>
        void SetEditValue(object value);
    }
}
