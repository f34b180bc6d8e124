/*
 * String names that match the ILiveLink properties Value, UpdateMethod, Source, State and Targets,
 * so they can stand in for those property names.
 */
namespace Vellalia.LiveLinks
{
  public static class Constants
  {
    public static class LiveLink
    {
      public static class PropertyNames
      {
        public const string Value = "Value";
        public const string UpdateMethod = "UpdateMethod";
        public const string Source = "Source";
        public const string State = "State";
        public const string Targets = "Targets";
      }
    }
  }
}
