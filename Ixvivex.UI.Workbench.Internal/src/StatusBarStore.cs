namespace Ixvivex.UI.Workbench.Internal
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Stores the status bar segments per owner.
  /// </summary>
  internal class StatusBarStore
  {
    /// <summary>
    /// An owner key exists only while it has at least one segment. RemoveSegment drops the owner
    /// when its last segment goes.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, StatusBarSegment>> m_Store;

    /// <summary>
    /// Initializes a new instance of the <see cref="StatusBarStore"/> class.
    /// </summary>
    public StatusBarStore()
    {
      m_Store = new Dictionary<string, Dictionary<string, StatusBarSegment>>();
    }

    /// <summary>
    /// Adds the segment to the store.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="segment">The segment.</param>
    public void AddSegment(string owner, StatusBarSegment segment)
    {
      Dictionary<string, StatusBarSegment> ownerSegments;
      if (m_Store.ContainsKey(owner))
      {
        ownerSegments = m_Store[owner];
      }
      else
      {
        ownerSegments = new Dictionary<string, StatusBarSegment>();
        m_Store[owner] = ownerSegments;
      }

      // determine if owner already has a segment with a given name, then ignore it
      if (!ownerSegments.ContainsKey(segment.Name))
      {
        ownerSegments[segment.Name] = segment;
      }
    }

    /// <summary>
    /// Removes the segment from the store.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="name">The name.</param>
    public void RemoveSegment(string owner, string name)
    {
      if (m_Store.ContainsKey(owner))
      {
        Dictionary<string, StatusBarSegment> ownerSegments = m_Store[owner];

        if (ownerSegments.ContainsKey(name))
        {
          ownerSegments.Remove(name);

          if (ownerSegments.Count == 0)
          {
            m_Store.Remove(owner);
          }
        }
      }
    }

    /// <summary>
    /// Determines whether the specified owner is segment owner.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <returns>
    ///   <c>true</c> if the specified owner is segment owner; otherwise, <c>false</c>.
    /// </returns>
    public bool IsSegmentOwner(string owner)
    {
      return m_Store.ContainsKey(owner);
    }

    /// <summary>
    /// Determines whether the store contains the segment.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="name">The name.</param>
    /// <returns>
    ///   <c>true</c> if the store contains the segment; otherwise, <c>false</c>.
    /// </returns>
    public bool ContainsSegment(string owner, string name)
    {
      return IsSegmentOwner(owner) && m_Store[owner].ContainsKey(name);
    }

    /// <summary>
    /// Gets the segments.
    /// </summary>
    /// <param name="owner">The owner.</param>
    public StatusBarSegment[] GetSegments(string owner)
    {
      StatusBarSegment[] result;
      if (m_Store.ContainsKey(owner))
      {
        Dictionary<string, StatusBarSegment> ownerSegments = m_Store[owner];

        result = new StatusBarSegment[ownerSegments.Count];
        // The result is a snapshot array, so later changes to the store do not affect it. Its
        // order follows the dictionary's enumeration.
        ownerSegments.Values.CopyTo(result, 0);
      }
      else
      {
        // An unknown owner gives an empty array rather than an error.
        result = new StatusBarSegment[0];
      }

      return result;
    }

    /// <summary>
    /// Gets the segment.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="name">The name.</param>
    public StatusBarSegment GetSegment(string owner, string name)
    {
      // An unknown owner or segment throws KeyNotFoundException; callers check for existence
      // first.
      return m_Store[owner][name];
    }

    /// <summary>
    /// Gets the segment owners.
    /// </summary>
    public string[] GetSegmentOwners()
    {
      var result = new string[m_Store.Keys.Count];
      m_Store.Keys.CopyTo(result, 0);

      return result;
    }

    /// <summary>
    /// Gets the status text.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="name">The name.</param>
    private string GetStatusText(string owner, string name)
    {
      return m_Store[owner][name].Text;
    }

    /// <summary>
    /// Sets the status text.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="name">The name.</param>
    /// <param name="text">The text.</param>
    private void SetStatusText(string owner, string name, string text)
    {
      // The segment object itself is changed, so anyone holding a reference to it sees the new
      // text.
      m_Store[owner][name].Text = text;
    }

    /// <summary>
    /// Gets or sets the <see cref="System.String"/> at the specified name.
    /// </summary>
    public string this[string owner, string name]
    {
      set
      {
        SetStatusText(owner, name, value);
      }

      get
      {
        return GetStatusText(owner, name);
      }
    }
  }
}
