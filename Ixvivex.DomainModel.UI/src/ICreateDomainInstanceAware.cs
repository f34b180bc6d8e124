namespace Ixvivex.DomainModel.UI
{
  /// <summary>
  /// A widget that offers the domain type its part creates instances of.
  /// </summary>
  public interface ICreateDomainInstanceAware
  {
    IDomainTypeConfiguration DomainTypeConfiguration { get; }
  }
}
