/*
 * Concrete description value. It adds no members: its string Value and change hook come from
 * DomainString, through LocalizableLengthRestrictableString.
 */
namespace Ixvivex.DomainModel.Common
{
  /// <summary>
  /// Represents a description
  /// </summary>
  public class Description : LocalizableLengthRestrictableString, ILocalizableLengthRestrictableString, ILengthRestrictableString, IDomainString, IDomainValue
  {
    #region constructors

    public Description()
    {
    }

    #endregion // constructors
  }
}
