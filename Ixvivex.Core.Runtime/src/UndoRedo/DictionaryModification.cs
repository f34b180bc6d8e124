namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// The kind of change recorded by an <see cref="UndoRedoDictionaryAction{TKey,TValue}"/>.
    /// </summary>
    public enum DictionaryModification
    {
        Add,
        Remove,
        Modify
    }
}
