namespace Ixvivex.DomainModel.Common
{
  /// <summary>
  /// A length restrictable domain string that may be localized.
  /// </summary>
  public interface ILocalizableLengthRestrictableString : ILengthRestrictableString
  {
  }
}
