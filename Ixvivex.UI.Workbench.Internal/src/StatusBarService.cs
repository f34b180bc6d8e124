namespace Ixvivex.UI.Workbench.Internal
{
  using Ixvivex.Core.Runtime;

  /// <summary>
  /// Allows for registration of individual status sengments by code fragments that need to
  /// present information.
  /// </summary>
  [Service(typeof(IStatusBarService),
    typeof(StatusBarService),
    "ixvivex.ui.workbench.statusBarService",
    "ixvivex.ui.workbench.internal",
    Name = OriginalName)]
  [LabelDecorator("statusBarService.labeler", IconId = "defaulticons.service.png")]
  internal sealed class StatusBarService : Service, IStatusBarService
  {
    /// <summary>
    /// The original name
    /// </summary>
    private const string OriginalName = @"Status Bar Service";

    /// <summary>
    /// Error message
    /// </summary>
    private const string DuplicateUsername = @"Duplicate status bar service user name";

    /// <summary>
    /// Error message
    /// </summary>
    private const string DuplicateSegmentName = @"Duplicate status segment name";

    /// <summary>
    /// Error message
    /// </summary>
    private const string WrongUser = @"No such status bar service user";

    /// <summary>
    /// Error message
    /// </summary>
    private const string WrongSegmentOrUser = @"No such status segment or user";

    /// <summary>
    /// The store holds the segments of every owner, keyed by owner name and then by segment name.
    /// </summary>
    private readonly StatusBarStore m_StatusBarStore;
    /// <summary>
    /// This holds the name of the user that currently owns the focus, or null while the focus is
    /// free.
    /// </summary>
    private string m_Focus;

    /// <summary>
    /// Constructs a StatusBarService.
    /// </summary>
    public StatusBarService()
    {
      m_StatusBarStore = new StatusBarStore();
    }

    /// <summary>
    /// Acquires the status bar focus for a particular status bar user.
    /// </summary>
    /// <param name="user">Identifies the request user. MUST NOT BE NULL!</param>
    public void AcquireFocus(string user)
    {
      // Only a registered user can take the focus; an unknown name throws
      // PlatformConfigurationException.
      CheckOwnerName(user);

      m_Focus = user;

      NotifySegmentsChanged(user);
    }

    /// <summary>
    /// Provides information about the current status bar segment focus.
    /// </summary>
    /// <returns>The ID of the user that has the status bar segment focus. NULL is focus is currently free.</returns>
    public string GetCurrentFocus()
    {
      return m_Focus;
    }

    /// <summary>
    /// Releases the status bar focus.
    /// </summary>
    public void ReleaseFocus()
    {
      m_Focus = null;

      // A null owner in the event tells listeners that the focus is now free.
      NotifySegmentsChanged(null);
    }

    /// <summary>
    /// The information about the status bar segment changed.
    /// </summary>
    public event OnStatusChange StatusChanged;

    /// <summary>
    /// The information about the statusbar segment changed.
    /// </summary>
    public event OnSegmentsChange SegmentsChanged;

    /// <summary>
    /// Registers single status bar users. This can be done multiple times but NOT with
    /// the same key - always use a new one.
    /// </summary>
    /// <param name="user">Identifies the status bar user or owner of the segments. MUST NOT BE NULL!</param>
    /// <param name="segments">One or multiple status bar segments to manage for a segment owner.</param>
    public void RegisterUser(string user, params StatusBarSegment[] segments)
    {
      // A user name that already owns segments cannot be registered again; the attempt throws.
      if (!m_StatusBarStore.IsSegmentOwner(user))
      {
        // When the segment array is empty, nothing is stored, so the user does not become an owner
        // and IsRegistered stays false for that user.
        foreach (StatusBarSegment segment in segments)
        {
          if (!m_StatusBarStore.ContainsSegment(user, segment.Name))
          {
            m_StatusBarStore.AddSegment(user, segment);
          }
          else
          {
            // A duplicate segment name throws partway through the loop. Segments added before it
            // stay stored, and no change event is raised.
            SignalWrongOwnerOrSegmentName($"{DuplicateSegmentName} {segment.Name}");
          }
        }

        NotifySegmentsChanged(user);
      }
      else
      {
        SignalWrongOwnerOrSegmentName($"{DuplicateUsername} {user}");
      }
    }

    /// <summary>
    /// Deregisters status bar users. This is required for cleanup.
    /// </summary>
    /// <param name="user">Identifies the status bar user or owner to deregister. MUST NOT BE NULL!</param>
    public void DeregisterUser(string user)
    {
      // Deregistering an unknown user throws before anything is changed.
      CheckOwnerName(user);

      // GetSegments returns a copy, so segments can be removed while the loop runs. Removing the
      // last segment also removes the owner.
      foreach (StatusBarSegment segment in m_StatusBarStore.GetSegments(user))
      {
        m_StatusBarStore.RemoveSegment(user, segment.Name);
      }

      // Focus held by the removed user is freed, so it never points at an unregistered user.
      if (m_Focus == user)
      {
        m_Focus = null;
      }

      NotifySegmentsChanged(user);
    }

    /// <summary>
    /// Determines whether some user is registered.
    /// </summary>
    /// <param name="username">Identification of the user. MUST NOT BE NULL!</param>
    public bool IsRegistered(string username)
    {
      return m_StatusBarStore.IsSegmentOwner(username);
    }

    /// <summary>
    /// Sets the status text for a single status bar segment.
    /// </summary>
    /// <param name="owner">Identifies the user that owns the status bar segment. MUST NOT BE NULL!</param>
    /// <param name="name">Identifies the status bar segment to set the status. MUST NOT BE NULL!</param>
    /// <param name="text">Contains the new status text for the status bar segment. MUST NOT BE NULL!</param>
    public void SetStatusText(string owner, string name, string text)
    {
      // Text can be set only on a segment that is already registered; an unknown owner or segment
      // name throws.
      CheckOwnerAndSegmentName(owner, name);

      m_StatusBarStore[owner, name] = text;

      NotifyStatusChanged(owner, name);
    }

    /// <summary>
    /// Gets the status text for a single status bar segment.
    /// </summary>
    /// <param name="owner">Identifies the user that owns the status bar segment. MUST NOT BE NULL!</param>
    /// <param name="name">Identifies the status bar segment to set the status. MUST NOT BE NULL!</param>
    /// <returns>Contains the current status text for the status bar segment.</returns>
    public string GetStatusText(string owner, string name)
    {
      CheckOwnerAndSegmentName(owner, name);

      return m_StatusBarStore[owner, name];
    }

    /// <summary>
    /// Gets all status bar segments owned by a single user.
    /// </summary>
    /// <param name="owner">Identifies the user that owns the status bar segment. MUST NOT BE NULL!</param>
    /// <returns>The status bar segments of a status bar service owner.</returns>
    public StatusBarSegment[] GetStatusBarSegments(string owner)
    {
      CheckOwnerName(owner);

      return m_StatusBarStore.GetSegments(owner);
    }

    /// <summary>
    /// Gets a certain status bar segment.
    /// </summary>
    /// <param name="owner">Identifies the user that owns the status bar segment. MUST NOT BE NULL!</param>
    /// <param name="name">Identifies the status bar segment to get the segment. MUST NOT BE NULL!</param>
    /// <returns>A certain status bar segment.</returns>
    public StatusBarSegment GetStatusBarSegment(string owner, string name)
    {
      CheckOwnerAndSegmentName(owner, name);

      return m_StatusBarStore.GetSegment(owner, name);
    }

    /// <summary>
    /// Gets all names that identify the users that own a certain status bar segment.
    /// </summary>
    /// <returns>The list of all registered use.</returns>
    public string[] GetUsers()
    {
      return m_StatusBarStore.GetSegmentOwners();
    }

    /// <summary>
    /// Notifies that the status of a particular segment has changed.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="name">The name.</param>
    public void NotifyStatusChanged(string owner, string name)
    {
      if (StatusChanged != null)
      {
        StatusChanged(this, new StatusBarChangeEventArgs(owner, name));
      }
    }

    /// <summary>
    /// Checks the name of the owner.
    /// </summary>
    /// <param name="owner">The owner.</param>
    private void CheckOwnerName(string owner)
    {
      // A null owner makes the dictionary lookup throw ArgumentNullException, not the
      // configuration exception.
      if (!m_StatusBarStore.IsSegmentOwner(owner))
      {
        SignalWrongOwnerOrSegmentName(WrongUser);
      }
    }

    /// <summary>
    /// Checks the name of the owner and segment.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="segment">The segment.</param>
    private void CheckOwnerAndSegmentName(string owner, string segment)
    {
      if (!m_StatusBarStore.ContainsSegment(owner, segment))
      {
        SignalWrongOwnerOrSegmentName(WrongSegmentOrUser);
      }
    }

    /// <summary>
    /// Signals the error: wrong owner or segment name.
    /// </summary>
    /// <param name="msg">The MSG.</param>
    /// <exception cref="PlatformConfigurationException">When the segment owner could not be found.</exception>
    private static void SignalWrongOwnerOrSegmentName(string msg)
    {
      throw new PlatformConfigurationException(msg);
    }

    /// <summary>
    /// Notifies the segments changed.
    /// </summary>
    /// <param name="owner">The owner.</param>
    private void NotifySegmentsChanged(string owner)
    {
      if (SegmentsChanged != null)
      {
        // Segment events carry an empty segment name, because they concern all segments of the
        // owner.
        SegmentsChanged(this, new StatusBarChangeEventArgs(owner, string.Empty));
      }
    }
  }
}
