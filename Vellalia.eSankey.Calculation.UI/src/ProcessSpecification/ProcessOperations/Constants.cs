/*
 * Fixed order positions for process operations, from Automatic at 0 up to Ignore at 6, each one
 * higher than the last.
 */
namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
  public static class Constants
  {
    public static class ProcessOperationsOrderIndex
    {
      public const int Automatic = 0;
      public const int Merge = 1;
      public const int Sum = 2;
      public const int Difference = 3;
      public const int Split = 4;
      public const int Transform = 5;
      public const int Ignore = 6;
    }
  }
}
