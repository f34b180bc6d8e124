/*
 * Adds no members to DomainString; both Name and Description derive from this class.
 */
namespace Ixvivex.DomainModel.Common
{
  /// <summary>
  /// Represents a LocalizableLengthRestrictableString
  /// </summary>
  public class LocalizableLengthRestrictableString : DomainString
  {
    #region constructors

    public LocalizableLengthRestrictableString()
    {
    }

    #endregion // constructors
  }
}
