using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.DomainModel;

namespace Ixvivex.Persistence.Internal.Database
{
  /// <summary>
  /// After the base preparation, hands the undo/redo manager to instances that implement
  /// IUndoRedoManagerAware; other instances pass through unchanged.
  /// </summary>
  public class UndoRedoInstancePreparer : InstancePreparer
  {
    private readonly IUndoRedoManager m_UndoRedoManager;

    public UndoRedoInstancePreparer(IDomainModelStore domainModelStore, IUndoRedoManager undoRedoManager)
      : base(domainModelStore)
    {
      m_UndoRedoManager = undoRedoManager;
    }

    protected override object Prepare(object instance)
    {
      var preparedInstance = base.Prepare(instance);
      SetUndoRedoManager(preparedInstance);

      return preparedInstance;
    }

    /// <summary>
    /// A new instance, which the activator announces on the message bus, is set up once all
    /// preparers are done; an instance created for loading completes once it is loaded.
    /// </summary>
    protected override void AfterPreparation(object instance)
    {
      var persistable = instance as IPersistable;
      if (persistable != null && DomainModelStore.Activator.NotifyMessageBus)
      {
        persistable.NewInstanceInitializationCompleted();
      }
    }

    private void SetUndoRedoManager(object instance)
    {
      if (instance is IUndoRedoManagerAware)
      {
        ((IUndoRedoManagerAware) instance).UndoRedoManager = m_UndoRedoManager;
      }
    }
  }
}
