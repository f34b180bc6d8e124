namespace Vellalia.LiveLinks
{
  /// <summary>
  /// Valid and ValidLive are both good states. Error, InvalidValue and Broken are not.
  /// </summary>
  /// <remarks>
  /// The other names are aliases that callers use for these states. ToString and Enum.GetName give
  /// the name that a binary search over the members, in this order, meets first; each state's own
  /// name therefore stands where that search lands among its aliases.
  /// </remarks>
  public enum LiveLinkState
  {
    NotTracked = Error, Unknown = Error, None = Error,
    Error = 0,
    InvalidFloat = InvalidValue,
    InvalidValue = 1,
    Invalid = InvalidValue,
    ValidNotLive = Valid,
    Valid = 2,
    OutOfDate = Valid, NotLive = Valid, Unavailable = Valid,
    IsUpToDate = ValidLive,
    ValidLive = 3,
    Live = ValidLive, Alive = ValidLive, Correct = ValidLive,
    Broken = 4
  }
}
