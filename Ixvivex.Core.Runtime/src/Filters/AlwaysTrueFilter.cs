using System;

namespace Ixvivex.Core.Runtime.Filters
{
  /// <summary>
  /// Used to match objects when there is no information then.
  /// </summary>
  public sealed class AlwaysTrueFilter<T> : IFilter<T>
  {
    public bool CanFilter(Type type)
    {
      return true;
    }

    /// <summary>
    /// Matches every value, including null.
    /// </summary>
    public bool MeetsCriteria(T criteria)
    {
      return true;
    }
  }
}
