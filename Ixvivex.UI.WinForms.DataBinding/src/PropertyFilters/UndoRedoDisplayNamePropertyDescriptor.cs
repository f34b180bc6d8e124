/*
 * Extends the display-name wrapper so that each SetValue runs inside an undo/redo transaction
 * named from the display name. The transaction commits when the write succeeds and aborts when it
 * throws.
 */
namespace Ixvivex.UI.WinForms.DataBinding.PropertyFilters
{
  #region Using Directives

  using System;
  using System.ComponentModel;

  using Core.Runtime.UndoRedo;

  #endregion

  internal class UndoRedoDisplayNamePropertyDescriptor : DisplayNamePropertyDescriptor
  {
    private readonly IUndoRedoManager m_UndoRedoManager;

    #region Constructors

    public UndoRedoDisplayNamePropertyDescriptor(
      string name, string displayName, PropertyDescriptor baseDescriptor, IUndoRedoManager undoRedoManager):
      base(name, displayName, baseDescriptor)
    {
      // Checked here so that a missing manager fails at construction, not at the first edit.
      if (undoRedoManager == null)
      {
        throw new ArgumentNullException("undoRedoManager");
      }
      m_UndoRedoManager = undoRedoManager;
    }

    #endregion

    #region Overrides

    #region PropertyDescriptor members

    public override void SetValue(object component, object value)
    {
      // The name is "Change " followed by the display name. For example, a display name of Width
      // gives "Change Width".
      ITransaction transaction = m_UndoRedoManager.CreateTransaction(string.Format("Change {0}", DisplayName));
      try
      {
        base.SetValue(component, value);

        transaction.Commit();
      }
      catch (Exception e)
      {
        // Abort is called only while the transaction is still running, so a transaction that
        // failed during Commit is not aborted again. The original exception is always rethrown.
        if (transaction.TransactionInfo.State == TransactionState.Running)
        {
          transaction.Abort(e);
        }
        throw;
      }
    }

    #endregion

    #endregion
  }
}
