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

    private void SetUndoRedoManager(object instance)
    {
      if (instance is IUndoRedoManagerAware)
      {
        ((IUndoRedoManagerAware) instance).UndoRedoManager = m_UndoRedoManager;
      }
    }
  }
}
