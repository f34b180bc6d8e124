using System;

namespace Ixvivex.Core.Runtime.Filters
{
  /// <summary>
  /// Used to match objects when there is no information then.
  /// </summary>
  public sealed class AlwaysFalseFilter<T> : IFilter<T>
  {
    /// <summary>
    /// Accepts every type, so it never narrows the CanFilter result of a composite.
    /// </summary>
    public bool CanFilter(Type type)
    {
      return true;
    }

    public bool MeetsCriteria(T criteria)
    {
      return false;
    }
  }
}
