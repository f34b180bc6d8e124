using System.ComponentModel;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.DomainModel.Default;

namespace Vellalia.Umberto
{
    /// <summary>
    /// An object of the project model, undo-aware as the store expects its objects to be (the store
    /// hands them the undo/redo manager when it creates or loads them). A property change of a
    /// stored object runs in the object's auto conversation, which writes it to the database and,
    /// through the persistence's link to the undo/redo manager, is one undo step; the change is
    /// recorded in that step.
    /// </summary>
    public abstract class UndoableDomainBase : DomainBase, IUndoRedoManagerAware
    {
        [Browsable(false)]
        public IUndoRedoManager UndoRedoManager { get; set; }

        protected override void RaisePropertyChanging(string propertyName, object oldValue, object newValue)
        {
            BeginAutoConversation();
            base.RaisePropertyChanging(propertyName, oldValue, newValue);
        }

        /// <summary>
        /// Undo and redo set the property again, in a conversation of their own and without
        /// recording (no transaction is open then).
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName, object oldValue, object newValue)
        {
            base.RaisePropertyChanged(propertyName, oldValue, newValue);
            if (UndoRedoManager != null && UndoRedoManager.TransactionStarted)
            {
                var property = GetType().GetProperty(propertyName);
                this.TryAddUndoRedoPropertyAction(oldValue, newValue, value => property.SetValue(this, value, null));
            }
            EndAutoConversation();
        }
    }
}
