/*
 * When to begin tracking external changes: after creation, after the first update, or never.
 */
namespace Vellalia.LiveLinks
{
  public enum TrackExternalChangeStrategy
  {
    AfterCreation,
    AfterFirstUpdate,
    Never
  }
}
