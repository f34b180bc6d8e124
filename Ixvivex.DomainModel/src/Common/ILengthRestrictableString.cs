namespace Ixvivex.DomainModel.Common
{
  /// <summary>
  /// A domain string whose length may be restricted.
  /// </summary>
  public interface ILengthRestrictableString : IDomainString
  {
  }
}
