/*
 * Kinds of target change: reset, an ignored invalid value, or relinked.
 */
namespace Vellalia.LiveLinks
{
  public enum LiveLinkTargetChangedType
  {
    Reset,
    IgnoredInvalidValue,
    Relinked
  }
}
