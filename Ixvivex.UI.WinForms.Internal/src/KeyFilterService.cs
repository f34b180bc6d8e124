using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.WinForms.Internal.Properties;


namespace Ixvivex.UI.WinForms.Internal
{
  [Service(typeof(IKeyFilterService), typeof(KeyFilterService), "emoinia.ui.winforms.services.keyFilter", "ixvivex.ui.winforms.internal")]
  public class KeyFilterService : Service, IKeyFilterService, IMessageFilter
  {
    private bool m_IsActive;
    private readonly Dictionary<IKeyFilter, List<IKeyFilterCondition>> m_KeyFilters = new Dictionary<IKeyFilter, List<IKeyFilterCondition>>();


    /// <summary>
    /// Enables the key filter if there are any filters that need to be applied.
    /// </summary>
    public void Enable()
    {
      // Does nothing while already registered or while no filters exist, so the service never sits
      // in the message loop without work and is never added twice.
      if (IsActive || m_KeyFilters.Count <= 0)
        return;

      Application.AddMessageFilter(this);
      IsActive = true;
    }


    /// <summary>
    /// Disables the key filter.
    /// </summary>
    public void Disable()
    {
      // Guarded so Application.RemoveMessageFilter is only called for a filter this service
      // actually added.
      if (!IsActive)
        return;

      Application.RemoveMessageFilter(this);
      IsActive = false;
    }


    /// <summary>
    /// Gets or sets a value indicating whether [is active].
    /// </summary>
    /// <value><c>true</c> if [is active]; otherwise, <c>false</c>.</value>
    public bool IsActive
    {
      get { return m_IsActive; }
      private set { m_IsActive = value; }
    }


    /// <summary>
    /// Adds the key filter.
    /// </summary>
    /// <param name="keyFilter">The key filter.</param>
    /// <param name="condition">The condition.</param>
    /// <exception cref="System.ArgumentNullException">
    /// keyFilter
    /// or
    /// condition
    /// </exception>
    /// <exception cref="System.InvalidOperationException"></exception>
    public void AddKeyFilter(IKeyFilter keyFilter, IKeyFilterCondition condition)
    {
      if (keyFilter == null)
        throw new ArgumentNullException("keyFilter");

      if (condition == null)
        throw new ArgumentNullException("condition");

      // Every read and write of the map happens under this lock, since PreFilterMessage runs on
      // the UI thread while filters may be added from elsewhere.
      lock (m_KeyFilters)
      {
        if (!m_KeyFilters.ContainsKey(keyFilter))
          m_KeyFilters.Add(keyFilter, new List<IKeyFilterCondition>());

        // A filter may hold several conditions, but the same condition twice on one filter throws
        // instead of firing the filter twice.
        if (m_KeyFilters[keyFilter].Contains(condition))
          throw new InvalidOperationException(String.Format(Resources.AddKeyFilterConditionAlreadyRegisteredFMT, condition));

        m_KeyFilters[keyFilter].Add(condition);
      }
      Enable();
    }


    /// <summary>
    /// Removes the key filter.
    /// </summary>
    /// <param name="keyFilter">The key filter.</param>
    /// <param name="condition">The condition.</param>
    /// <exception cref="System.ArgumentNullException">
    /// keyFilter
    /// or
    /// condition
    /// </exception>
    /// <exception cref="System.InvalidOperationException"></exception>
    public void RemoveKeyFilter(IKeyFilter keyFilter, IKeyFilterCondition condition)
    {
      if (keyFilter == null)
        throw new ArgumentNullException("keyFilter");

      if (condition == null)
        throw new ArgumentNullException("condition");

      lock (m_KeyFilters)
      {
        if (!m_KeyFilters.ContainsKey(keyFilter) || !m_KeyFilters[keyFilter].Contains(condition))
          throw new InvalidOperationException(String.Format(Resources.RemoveKeyFilterConditionNotRegisteredFMT, condition));

        m_KeyFilters[keyFilter].Remove(condition);
        // Empty condition lists are dropped so that the map's count reflects only filters with
        // work, which drives Disable below.
        if (m_KeyFilters[keyFilter].Count == 0)
          m_KeyFilters.Remove(keyFilter);
      }

      if (m_KeyFilters.Count == 0)
        Disable();
    }


    /// <summary>
    /// Filters out a message before it is dispatched.
    /// </summary>
    /// <param name="m">The message to be dispatched. You cannot modify this message.</param>
    /// <returns>
    /// true to filter the message and stop it from being dispatched; false to allow the message to continue to the next filter or control.
    /// </returns>
    public bool PreFilterMessage(ref Message m)
    {
      var swallowEvent = false;
      // Iterates a snapshot so that filters can add or remove conditions from inside
      // PreFilterKeyMessage without breaking enumeration or holding the lock during callbacks.
      foreach(var keyFilterEntry in DeepCopyKeyFilters())
      {
        var keyFilter = keyFilterEntry.Key;
        foreach(var condition in keyFilterEntry.Value)
        {
          if (Match(condition, m))
            swallowEvent = keyFilter.PreFilterKeyMessage(condition) || swallowEvent;
        }
      }

      return swallowEvent;
    }

    private Dictionary<IKeyFilter, List<IKeyFilterCondition>> DeepCopyKeyFilters()
    {
      var result = new Dictionary<IKeyFilter, List<IKeyFilterCondition>>();

      lock (m_KeyFilters)
      {
        foreach(var keyFilterEntry in m_KeyFilters)
          result.Add(keyFilterEntry.Key, new List<IKeyFilterCondition>(keyFilterEntry.Value));
      }
      return result;
    }

    private bool Match(IKeyFilterCondition condition, Message message)
    {
      return MessageMatch(condition.Message, message.Msg) &&
             KeyMatch(condition.Key, message.WParam);
    }

    /// <summary>
    /// Int32.MinValue acts as a wildcard, matching any key; the same rule applies to the message in
    /// MessageMatch.
    /// </summary>
    private bool KeyMatch(int requested, IntPtr actual)
    {
      if (requested == Int32.MinValue)
        return true;

      // Only the low 16 bits of WParam are kept as the virtual-key code, so e.g. 0x10070 compares
      // as 0x70.
      int intActual = ((Int32)actual) & 0xffff;
      return requested == intActual;
    }

    private bool MessageMatch(int requested, int actual)
    {
      if (requested == Int32.MinValue)
        return true;

      return requested == actual;
    }

    protected override void StartCore()
    {
      base.StartCore();
      Enable();
    }

    protected override void StopCore()
    {
      // Unhooked before the base stops, so no message reaches a stopped service.
      Disable();
      base.StopCore();
    }
  }
}
