/*
 * Runs the contextual help command when F1 is pressed anywhere in the application, as long as the
 * active input binding manager has an active contextual help binding. It follows the context that
 * carries the active binding manager, subscribes to that manager's Changed event and caches the
 * help binding. UpdateActivation recomputes all of this and installs or removes the application
 * message filter to match. StartCore begins the tracking and StopCore removes the filter and the
 * subscriptions. Setting Enabled to false removes the filter even while a binding exists.
 */
using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.InputBindings;


namespace Ixvivex.UI.WinForms.Internal.UA.Help
{
  [Service(typeof(ApplicationContextualHelpTrigger), typeof(ApplicationContextualHelpTrigger), nameof(ApplicationContextualHelpTrigger), "ixvivex.ui.winforms.internal", Name = "Application Contextual Help Trigger", Description = "Executes contextual help requests via the contextual help request key binding.")]
  sealed class ApplicationContextualHelpTrigger :
    Service,
    IMessageFilter
  {
    /// <summary>
    /// Id of the binding looked up on each manager; its command is what F1 runs.
    /// </summary>
    private const string ContextualHelpBindingId = "ixvivex.ui.ua.help.commands.showContextualHelp";
    /// <summary>
    /// Name of the context passed to the command as its source.
    /// </summary>
    private const string OriginalName = "ApplicationContextualHelpTrigger";
    /// <summary>
    /// Windows WM_KEYDOWN message value.
    /// </summary>
    private const int WmKeyDown = 256;
    /// <summary>
    /// Its activation data is the current IInputBindingManager, and its Changed event drives
    /// UpdateActivation.
    /// </summary>
    private readonly IContext m_ActiveInputBindingManagerContext;
    private readonly IContextService m_ContextService;
    private readonly IStatusService m_StatusService;
    private readonly IContext m_SourceContext;
    /// <summary>
    /// Manager currently subscribed to; null while the context is inactive or the service is
    /// stopped.
    /// </summary>
    private IInputBindingManager m_BindingManager;
    private IInputBinding m_ContextualHelpBinding;
    /// <summary>
    /// Starts true so that StartCore can activate the filter without a caller setting it.
    /// </summary>
    private bool m_Enabled = true;


    public ApplicationContextualHelpTrigger(IContextService contextService, IStatusService statusService)
    {
      m_ContextService = contextService;
      m_StatusService = statusService;
      m_SourceContext = new Context(OriginalName, contextService);
      m_ActiveInputBindingManagerContext = m_ContextService.GetContext("Ixvivex.UI.InputBindings.ActiveInputBindingManager");
    }

    /// <summary>
    /// Keeps the cached binding in step with the manager; Reset and BindingChanged re-query by id
    /// because the event does not say which binding is now current.
    /// </summary>
    private void BindingManagerChanged(object sender, BindingManagerChangedEventArgs e)
    {
      switch (e.ChangedType)
      {
        case BindingManagerChangedType.Reset:
          m_ContextualHelpBinding = m_BindingManager.TryGetBinding(ContextualHelpBindingId, out var contextualHelpBinding) ? contextualHelpBinding : null;
          break;
        case BindingManagerChangedType.BindingAdded:
          // Only an add or remove of the help binding itself matters; other bindings leave the
          // cache unchanged.
          if (e.Binding.Id == ContextualHelpBindingId)
            m_ContextualHelpBinding = e.Binding;
          break;
        case BindingManagerChangedType.BindingRemoved:
          if (e.Binding.Id == ContextualHelpBindingId)
            m_ContextualHelpBinding = null;
          break;
        case BindingManagerChangedType.BindingChanged:
          m_ContextualHelpBinding = m_BindingManager.TryGetBinding(ContextualHelpBindingId, out var binding) ? binding : null;
          break;
        default:
          // Throws on any other value, so a new change type has to be handled here.
          throw new ArgumentOutOfRangeException(nameof(e), e.ChangedType, "Unexpected BindingManagerChangedType.");
      }
      // Re-runs the full check, which re-queries the binding from the active manager and then adds
      // or removes the message filter.
      UpdateActivation();
    }


    public bool Enabled
    {
      get => m_Enabled;
      set
      {
        // Skips work when the value is unchanged; any real change re-evaluates activation at once.
        if (m_Enabled != value)
        {
          m_Enabled = value;
          UpdateActivation();
        }
      }
    }

    /// <summary>
    /// Unsubscribes first and then subscribes to whichever manager the context now holds, so the
    /// handler stays attached to at most one manager even when the manager is replaced.
    /// </summary>
    private void UpdateActivation()
    {
      if (m_BindingManager != null)
      {
        m_BindingManager.Changed -= BindingManagerChanged;
        m_BindingManager = null;
      }

      if (m_ActiveInputBindingManagerContext.Active)
      {
        // The activation data is cast to IInputBindingManager, so any other type throws
        // InvalidCastException.
        m_BindingManager = (IInputBindingManager)m_ActiveInputBindingManagerContext.ActivationData;
        m_BindingManager.Changed += BindingManagerChanged;
        m_ContextualHelpBinding = m_BindingManager.TryGetBinding(ContextualHelpBindingId, out var contextualHelpBinding) ? contextualHelpBinding : null;
      }
      else
        m_ContextualHelpBinding = null;

      // Installs the filter only when all three hold: the trigger is enabled, a binding exists,
      // and that binding is active.
      if (Enabled && m_ContextualHelpBinding != null && m_ContextualHelpBinding.Active)
        Activate();
      else
        Deactivate();
    }

    private void Activate()
    {
      // Keeps the same filter from being registered twice with Application.
      if (Active)
        return;

      Application.AddMessageFilter(this);

      Active = true;
    }

    private void Deactivate()
    {
      if (!Active)
        return;

      Application.RemoveMessageFilter(this);

      Active = false;
    }

    /// <summary>
    /// True while this instance is registered as an application message filter.
    /// </summary>
    public bool Active { get; private set; }


    protected override void StartCore()
    {
      base.StartCore();
      // Subscribes before the first UpdateActivation so that a context change right after start is
      // still seen.
      m_ActiveInputBindingManagerContext.Changed += ActiveInputBindingManagerContextChanged;
      UpdateActivation();
    }

    protected override void StopCore()
    {
      // Removes the filter first so no key press runs the command while the subscriptions are torn
      // down.
      Deactivate();
      m_ActiveInputBindingManagerContext.Changed -= ActiveInputBindingManagerContextChanged;

      if (m_BindingManager != null)
        m_BindingManager.Changed -= BindingManagerChanged;
      m_BindingManager = null;

      base.StopCore();
    }

    private void ActiveInputBindingManagerContextChanged(object sender, ContextChangedEventArgs e)
    {
      UpdateActivation();
    }

    #region IMessageFilter Members

    public bool PreFilterMessage(ref Message m)
    {
      if (m.Msg == WmKeyDown)
      {
        // The low 16 bits of WParam hold the virtual-key code, which is compared with Keys.F1; the
        // binding's own key is not consulted.
        int intActual = ((Int32)m.WParam) & 0xffff;
        var keyIsF1 = (int)Keys.F1 == intActual;
        if(keyIsF1)
        {
          IParameter[] parameters = new IParameter[0];

          // Checks the binding again because it can change or turn inactive between activation and
          // the key press.
          if (m_ContextualHelpBinding != null)
          {
            if(m_ContextualHelpBinding.Active)
            {
              // Runs the command with no parameters, the currently active contexts and this
              // service as sender, then passes the resulting status to the status service.
              var status = m_ContextualHelpBinding.ExecuteCommand(new CommandExecutionArguments(m_SourceContext, m_ContextService.ActiveContexts, parameters, this));
              m_StatusService.HandleStatus(status);
              // Returning true swallows the F1 key-down so no control receives it; every other
              // message continues.
              return true;
            }
          }
        }
        return false;
      }
      return false;
    }

    #endregion


    /// <summary>
    /// Disabling removes the message filter through UpdateActivation; only StopCore removes the
    /// context subscription added in StartCore.
    /// </summary>
    protected override void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        Enabled = false;
      }
    }
  }
}
