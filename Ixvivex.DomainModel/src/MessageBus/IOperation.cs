/*
 * Operation returned by RaiseBeginUpdate and passed to RaiseEndUpdate. It carries a status, a
 * description and a final state, and notifies before and after property changes.
 */
namespace Ixvivex.DomainModel.MessageBus
{
  using System.ComponentModel;

  public interface IOperation : INotifyPropertyChanging, INotifyPropertyChanged
  {
    OperationStatus Status { get; set; }

    #region properties

    string Description { get; set; }

    FinalOperationState FinalState { get; set; }

    #endregion // properties
  }
}
