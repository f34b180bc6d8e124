/*
 * Domain value exposing a settable string Value, matching DomainString.Value.
 */
namespace Ixvivex.DomainModel
{
  public interface IDomainString : IDomainValue
  {
    #region properties

    string Value { get; set; }

    #endregion // properties
  }
}
