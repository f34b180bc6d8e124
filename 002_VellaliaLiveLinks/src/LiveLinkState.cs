namespace Vellalia.LiveLinks
{
  /// <summary>
  /// Valid and ValidLive are both good states. Error, InvalidValue and Broken are not.
  /// </summary>
  public enum LiveLinkState
  {
    Error,
    InvalidValue,
    Valid,
    ValidLive,
    Broken
  }
}
