namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Marks a value object of the domain model.
  /// </summary>
  public interface IDomainValue
  {
  }
}
