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
    Broken,
    NotTracked = Error, Unknown = Error, None = Error,
    ValidNotLive = Valid, OutOfDate = Valid, NotLive = Valid, Unavailable = Valid,
    IsUpToDate = ValidLive, Live = ValidLive, Alive = ValidLive, Correct = ValidLive,
    InvalidFloat = InvalidValue, Invalid = InvalidValue
  }
}
