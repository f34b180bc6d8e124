namespace Ixvivex.DomainModel.Common
{
  /// <summary>
  /// Represents a LengthRestrictableString
  /// </summary>
  public class LengthRestrictableString
  {
    #region constructors

    /// <summary>
    /// Not derived from DomainString, so it has no Value of its own.
    /// </summary>
    public LengthRestrictableString()
    {
    }

    #endregion // constructors
  }
}
