/*
 * Concrete name value. Like Description, it takes the string Value and its change hook from
 * DomainString.
 */
namespace Ixvivex.DomainModel.Common
{
  /// <summary>
  /// Represents a name
  /// </summary>
  public class Name : LocalizableLengthRestrictableString, ILocalizableLengthRestrictableString, ILengthRestrictableString, IDomainString, IDomainValue
  {
    #region constructors

    public Name()
    {
    }

    #endregion // constructors
  }
}
