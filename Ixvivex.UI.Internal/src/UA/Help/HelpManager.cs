/*
 * Coordinates the help system: it lazily reads help context types, presenters, providers and
 * activators from extension points, builds one HelpContextManager per help context id, and routes
 * activation requests to the activators of matching contexts. ConfigureHelpContext records the
 * owner before the manager is built, because activator setup and later activation look the owner
 * up by context id. Help display registrations that arrive before their context exists are queued
 * and replayed when ConfigureHelpContext succeeds. Activation of the dynamic help context type is
 * debounced on a background thread and posted back to the caller's SynchronizationContext, while
 * displays of dynamic contexts switch the dynamic activators on and off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;
using Ixvivex.UI.Workbench;
using Ixvivex.UI.Workbench.UA.Help;

namespace Ixvivex.UI.Internal.UA.Help
{
    /// <summary>
    /// The four extension point ids declared here are the ones read by the Fetch calls in the lazy
    /// configuration properties at the end of the class.
    /// </summary>
    [ExtensionPoint("ixvivex.ui.ua.help.helpContextTypes", "ixvivex.ui.internal")]
    [ExtensionPoint("ixvivex.ui.ua.help.helpProviders", "ixvivex.ui.internal")]
    [ExtensionPoint("ixvivex.ui.ua.help.helpPresenters", "ixvivex.ui.internal")]
    [ExtensionPoint("ixvivex.ui.ua.help.helpContextActivators", "ixvivex.ui.internal")]
    [Component(typeof(IHelpManager), typeof(HelpManager), "Ixvivex.UI.Winforms.Internal.UA.Help.HelpManager", "ixvivex.ui.internal")]
    public class HelpManager : IHelpManager
    {
        #region Constants

        /// <summary>
        /// Same string as the component id given in the Component attribute.
        /// </summary>
        private const string Id = "Ixvivex.UI.Winforms.Internal.UA.Help.HelpManager";

        #endregion

        #region Fields

        // help context type configurations
        private IDictionary<string, HelpContextTypeConfiguration> m_HelpContextTypeConfigurations;
        // help provider configurations
        private IDictionary<string, IHelpProviderConfiguration> m_HelpProviderConfigurations;
        // help presenter configurations
        private IDictionary<string, IHelpPresenterConfiguration> m_HelpPresenterConfigurations;
        // help context activator configurations
        private IDictionary<string, IHelpContextActivatorConfiguration> m_HelpContextActivatorConfigurations;

        // help context managers
        private readonly Dictionary<string, HelpContextManager> m_HelpContextManagers = new Dictionary<string, HelpContextManager>();
        // help system references
        private readonly Dictionary<object, HelpReference> m_ReferenceByValue = new Dictionary<object, HelpReference>();
        // dictionary that maps a help context id to the component owning the help context
        private readonly Dictionary<string, Object> m_ComponentByHelpContextId = new Dictionary<string, Object>();
        // the requests to register help displays if no compatible context exists right now
        private readonly IList<RegisterHelpDisplayRequest> m_RegisterHelpDisplayRequests = new List<RegisterHelpDisplayRequest>();
        // the help displays registered for the dynamic help
        private readonly IList<string> m_DynamicHelpContextDisplays = new List<string>();

        // services, will be injected
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly ILogProvider m_LogProvider;
        /// <summary>
        /// Passed to every HelpContextManager, which uses it to build presenters, providers and
        /// activators.
        /// </summary>
        private readonly IObjectBuilderService m_ObjectBuilderService;
        // the logger
        private ILog Log { get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); } }
        /// <summary>
        /// Backing field of Log, filled on the first use of Log.
        /// </summary>
        private ILog m_Log;


        // dynamic help related fields

        // cached dynamic help context activators
        private IEnumerable<ISupportDynamicHelp> DynamicHelpContextActivators
        {
            // Only the query is cached, not its result: because LINQ is deferred, each enumeration
            // walks the current managers again, so contexts added or removed later are still seen.
            get
            {
                return m_DynamicHelpContextActivators ?? (m_DynamicHelpContextActivators = m_HelpContextManagers.Values
                    .Where(helpContextManager => helpContextManager.HelpContext.ContextType.Equals("ixvivex.ui.workbench.dynamicHelpContextType"))
                    .SelectMany(manager => manager.HelpContextActivatorWrappers.Values.Select(activatorWrapper => activatorWrapper.HelpContextActivator)
                        .OfType<ISupportDynamicHelp>()));
            }
        }

        /// <summary>
        /// Holds the deferred query built by DynamicHelpContextActivators; it is never reset.
        /// </summary>
        private IEnumerable<ISupportDynamicHelp> m_DynamicHelpContextActivators;
        // the dynamic help thread
        private Thread m_TimerThread;
        // flag that shows if the dynamic help thread is canceled
        private bool m_CancelTimerThread;

        // wait handle
        private readonly AutoResetEvent m_WaitHandle;
        // the counter
        private int m_TimerCounter;

        // dynamic help activator parameters
        private IEnumerable<IParameter> m_NextDynamicActivatorParameters;

        // lock object for synchronization
        private readonly object m_Lock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// The wait handle starts unsignaled, so the timer thread blocks until the first dynamic
        /// Activate call sets it.
        /// </summary>
        public HelpManager(IExtensionRegistry extensionRegistry, ILogProvider logProvider, IObjectBuilderService objectBuilderService)
        {
            m_ExtensionRegistry = extensionRegistry;
            m_LogProvider = logProvider;
            m_ObjectBuilderService = objectBuilderService;
            m_WaitHandle = new AutoResetEvent(false);
        }

        #endregion

        #region Dynamic help related methods

        /// <summary>
        /// Debounce loop of the timer thread: after each signal it counts 50 ms steps up to 10, so
        /// activation happens about 500 ms after the last Activate call, because every Activate
        /// resets the counter to 0.
        /// </summary>
        private void WaitBeforeActivate(object state)
        {
            // Context captured by EnsureTimerThreadInitialized; if the starting thread had none,
            // this is null and nothing is ever posted.
            var context = state as SynchronizationContext;
            bool activate = false;

            // The cancel flag is only checked between rounds, after a signal has been received and
            // the wait has run out.
            while (!m_CancelTimerThread)
            {
                // wait until wait handle signals
                m_WaitHandle.WaitOne();

                // wait until the timer counter reaches the wait time
                while (m_TimerCounter < 10)
                {
                    // wait 50 ms
                    Thread.Sleep(50);

                    // update the timer counter
                    UpdateTimer(m_TimerCounter + 1);

                    // if the timer has reached the wait time set the activation flag
                    if (m_TimerCounter == 10)
                    {
                        // Set only when the counter reaches exactly 10 in this thread; a reset to
                        // 0 from Activate during the wait makes the loop run another full 500 ms.
                        activate = true;
                    }
                }

                // activate the dynamic help when the conditions are met
                if (context != null & activate)
                {
                    // Posting runs the activation on the captured context's thread, usually the UI
                    // thread that called Activate, not on this background thread.
                    context.Post(ActivateAfterWait, new object());
                    // Cleared so the next round needs its own full wait before posting again.
                    activate = false;
                }
            }
        }

        /// <summary>
        /// Starts a new timer thread when there is none or the previous one has ended; an existing
        /// live thread is reused and only signaled.
        /// </summary>
        private void EnsureTimerThreadInitialized()
        {
            if (m_TimerThread == null || !m_TimerThread.IsAlive)
            {
                // Reset so a restarted thread enters its loop after an earlier cancel by
                // UnregisterDynamicHelpDisplay.
                m_CancelTimerThread = false;
                m_TimerThread = new Thread(WaitBeforeActivate);
                // Hands over the SynchronizationContext of the thread calling Activate, which the
                // timer thread later posts to.
                m_TimerThread.Start(SynchronizationContext.Current);
                m_TimerThread.Name = "Help Manager Timer Thread";
                m_TimerThread.IsBackground = true;
            }
        }

        /// <summary>
        /// Uses whatever parameters the most recent dynamic Activate stored, so several calls
        /// inside one wait collapse into one activation with the last parameters.
        /// </summary>
        private void ActivateAfterWait(object state)
        {
            ActivateImmediately("ixvivex.ui.workbench.dynamicHelpContextType", m_NextDynamicActivatorParameters);
        }

        /// <summary>
        /// Called both from the timer thread and from Activate, so the write goes through the
        /// shared lock.
        /// </summary>
        private void UpdateTimer(int time)
        {
            lock (m_Lock)
            {
                m_TimerCounter = time;
            }
        }

        /// <summary>
        /// A display id already in the list is ignored, so the activators are not activated twice
        /// for one display.
        /// </summary>
        private void RegisterDynamicHelpDisplay(string helpDisplayId)
        {
            if (m_DynamicHelpContextDisplays.Contains(helpDisplayId))
            {
                return;
            }

            m_DynamicHelpContextDisplays.Add(helpDisplayId);

            // activate dynamic help after registering the display, to prevent that an activator could be
            // ignored because the dynamic help was activated with no displays registered
            foreach (ISupportDynamicHelp dynamicHelpContextActivator in DynamicHelpContextActivators)
            {
                // The first dynamic display and every later new one switch dynamic help on again
                // for all activators of dynamic contexts.
                dynamicHelpContextActivator.ActivateDynamicHelp();
            }
        }

        /// <summary>
        /// Unknown ids are ignored; dynamic help is switched off only when the last registered
        /// dynamic display goes away.
        /// </summary>
        private void UnregisterDynamicHelpDisplay(string helpDisplayId)
        {
            if (!m_DynamicHelpContextDisplays.Contains(helpDisplayId)) { return; }

            m_DynamicHelpContextDisplays.Remove(helpDisplayId);

            // Example: with displays A and B registered, removing A keeps dynamic help on;
            // removing B then deactivates all dynamic activators.
            if (m_DynamicHelpContextDisplays.Count == 0)
            {
                foreach (ISupportDynamicHelp dynamicHelpContextActivator in DynamicHelpContextActivators)
                {
                    dynamicHelpContextActivator.DeactivateDynamicHelp();
                }

                // cancel the timer thread to prevent the activation after a specific time
                m_CancelTimerThread = true;
            }
        }

        #endregion

        /// <summary>
        /// Calling again with an id that already has a context returns the existing context; the
        /// new owner and type are ignored.
        /// </summary>
        public IHelpContext ConfigureHelpContext(object contextOwner, string helpContextId, string helpContextType)
        {
            // return the help context if it already exists
            if (m_ComponentByHelpContextId.ContainsKey(helpContextId))
            {
                // The owner mapping only stays for ids whose initialization succeeded, so a
                // manager exists for this id.
                return m_HelpContextManagers[helpContextId].HelpContext;
            }

            // register the context manager by the help context id
            m_ComponentByHelpContextId.Add(helpContextId, contextOwner);

            // Whether the owner is a workbench window decides both the automatic display
            // registration during setup and the fallback role in ActivateImmediately.
            var initialized = TryInitializeComponent(helpContextId, helpContextType, contextOwner is IWorkbenchWindow, out var helpContext);
            if (!initialized)
            {
                // Undoes the mapping added above, so a failed id can be configured again later.
                m_ComponentByHelpContextId.Remove(helpContextId);
            }

            // Queued requests are taken off the queue and passed to RegisterHelpDisplay again,
            // which registers them with their manager if it now exists or queues them again;
            // ToList takes a snapshot because the loop changes the queue.
            if (initialized && m_RegisterHelpDisplayRequests.Count != 0)
            {
                // look through queue of help display registration requests
                foreach (RegisterHelpDisplayRequest registerHelpDisplayRequest in m_RegisterHelpDisplayRequests.Where(registerHelpDisplayRequest => registerHelpDisplayRequest.HelpContextId.Equals(registerHelpDisplayRequest.HelpContextId)).ToList())
                {
                    // remove from queue
                    m_RegisterHelpDisplayRequests.Remove(registerHelpDisplayRequest);
                    RegisterHelpDisplay(registerHelpDisplayRequest);
                }
            }

            // Null when initialization failed.
            return helpContext;
        }

        /// <summary>
        /// Removes every context owned by the given owner, then drops each dynamic display that no
        /// remaining dynamic context still uses.
        /// </summary>
        public void UnregisterHelpContexts(object contextOwner)
        {
            // Owners are compared with Equals; ToList is needed because the loop below removes
            // entries from the same dictionary.
            var helpContextIds = m_ComponentByHelpContextId
                    .Where(keyValuePair => keyValuePair.Value.Equals(contextOwner)).Select(keyValuePair => keyValuePair.Key)
                    .ToList();

                // Manager and owner mapping are removed together, keeping the two dictionaries in
                // step for ActivateImmediately.
                foreach (var helpContextId in helpContextIds)
                {
                    if (m_HelpContextManagers.ContainsKey(helpContextId))
                        m_HelpContextManagers.Remove(helpContextId);

                    m_ComponentByHelpContextId.Remove(helpContextId);
                }

                // Deferred query, evaluated again for each display id against the managers left
                // after the removal above.
                var helpContextManagers = m_HelpContextManagers.Values.Where(helpContextManager =>
                    helpContextManager.HelpContext.ContextType.Equals("ixvivex.ui.workbench.dynamicHelpContextType"));

                // ToList copies the ids because UnregisterDynamicHelpDisplay removes them from the
                // list being walked.
                foreach (var helpDisplayId in m_DynamicHelpContextDisplays.ToList())
                {
                    bool stillInUse = false;

                    foreach (var helpContextManager in helpContextManagers)
                    {
                        if (helpContextManager.UsingHelpDisplay(helpDisplayId))
                        {
                            stillInUse = true;
                        }
                    }

                    // A display still used by any remaining dynamic context stays registered.
                    if (!stillInUse)
                    {
                        UnregisterDynamicHelpDisplay(helpDisplayId);
                    }
                }
        }

        /// <summary>
        /// Requests for a context id with no manager yet are queued and replayed by
        /// ConfigureHelpContext once that context is created.
        /// </summary>
        public void RegisterHelpDisplay(RegisterHelpDisplayRequest helpDisplayRequest)
        {
            // add the help display request to the queue if the help context manager does not exist yet
            if (!m_HelpContextManagers.ContainsKey(helpDisplayRequest.HelpContextId))
            {
                m_RegisterHelpDisplayRequests.Add(helpDisplayRequest);
            }
            // register the help display otherwise
            else
            {
                // Only a successful registration on a context of the dynamic help type adds the
                // display to the dynamic display list.
                if (m_HelpContextManagers[helpDisplayRequest.HelpContextId].TryRegisterHelpDisplay(
                    helpDisplayRequest.HelpPresenterExtensionId, helpDisplayRequest.HelpDisplayId,
                    helpDisplayRequest.HelpDisplay) &&
                    m_HelpContextManagers[helpDisplayRequest.HelpContextId].HelpContext.ContextType.Equals("ixvivex.ui.workbench.dynamicHelpContextType"))
                {
                    RegisterDynamicHelpDisplay(helpDisplayRequest.HelpDisplayId);
                }
            }
        }

        /// <summary>
        /// Removes the display from every manager using it, or, if none uses it, drops the first
        /// queued request with that display id.
        /// </summary>
        public void UnregisterHelpDisplay(string helpDisplayId)
        {
            // find the managers to unregister the display from
            var helpContextManagers = m_HelpContextManagers.Values.Where(helpContextManager => helpContextManager.UsingHelpDisplay(helpDisplayId)).ToList();

            // unregister the display from the help context manager
            if (helpContextManagers.Count > 0)
            {
                foreach (var helpContextManager in helpContextManagers)
                {
                    helpContextManager.UnregisterHelpDisplay(helpDisplayId);
                }
            }
            // delete from the pending request queue if no manager was instantiated for this id yet
            else
            {
                // Only the first queued request with a matching display id is removed.
                var index = -1;

                foreach (var helpDisplayRequest in m_RegisterHelpDisplayRequests)
                {
                    if (helpDisplayRequest.HelpDisplayId.Equals(helpDisplayId))
                    {
                        index = m_RegisterHelpDisplayRequests.IndexOf(helpDisplayRequest);
                        break;
                    }
                }

                if (index >= 0)
                {
                    m_RegisterHelpDisplayRequests.RemoveAt(index);
                }
            }

            // Runs in both branches; it does nothing for ids that are not in the dynamic display
            // list.
            UnregisterDynamicHelpDisplay(helpDisplayId);
        }

        /// <summary>
        /// Dynamic help is debounced: for example, three calls 100 ms apart each reset the counter,
        /// and a single activation with the third call's parameters runs about 500 ms after the
        /// last call; other types activate at once on the calling thread.
        /// </summary>
        public void Activate(string helpContextType, IEnumerable<IParameter> parameters)
        {
            if (helpContextType.Equals("ixvivex.ui.workbench.dynamicHelpContextType"))
            {
                m_NextDynamicActivatorParameters = parameters;
                UpdateTimer(0);
                EnsureTimerThreadInitialized();
                m_WaitHandle.Set();
            }
            else
            {
                ActivateImmediately(helpContextType, parameters);
            }
        }

        /// <summary>
        /// Activators of contexts owned by non-window components take precedence; workbench window
        /// contexts are collected and used only when no other activator accepted the parameters.
        /// </summary>
        private void ActivateImmediately(string helpContextType, IEnumerable<IParameter> parameters)
        {
            var helpActivatorExecuted = false;
            var helpActivatorFound = false;

            IList<string> workbenchRootComponentIds = new List<string>();

            // The owner lookup below throws if an id has a manager but no owner mapping;
            // ConfigureHelpContext and UnregisterHelpContexts keep both in step.
            foreach (var contextManager in m_HelpContextManagers.Values.Where(contextManager => contextManager.HelpContext.ContextType.Equals(helpContextType)))
            {
                // Window contexts are only remembered here and handled in the fallback below.
                if (m_ComponentByHelpContextId[contextManager.HelpContext.Id] is IWorkbenchWindow)
                {
                    workbenchRootComponentIds.Add(contextManager.HelpContext.Id);
                }
                else
                {
                    // An activator counts as found when it accepts the parameters, even if its
                    // context is disabled.
                    foreach (var helpContextActivatorWrapper in contextManager.HelpContextActivatorWrappers.Values.Where(helpContextActivatorWrapper => helpContextActivatorWrapper.HelpContextActivator.CanActivate(parameters)))
                    {
                        helpActivatorFound = true;

                        // Example: a disabled tool window context whose activator accepts the
                        // parameters sets found but not executed, so the window fallback is
                        // skipped and only the debug message is logged.
                        if (contextManager.HelpContext.Enable)
                        {
                            helpContextActivatorWrapper.HelpContextActivator.Activate(parameters);
                            helpActivatorExecuted = true;
                        }
                    }
                }
            }

            // if no activator was registered for such cases, activate activators of the workbench window
            if (!helpActivatorFound)
            {
                // Fallback: every activator of an enabled workbench window context that accepts
                // the parameters is activated.
                foreach (var helpContextActivatorWrapper in
                    workbenchRootComponentIds.Where(id => m_HelpContextManagers[id].HelpContext.Enable)
                    .SelectMany(id => m_HelpContextManagers[id].HelpContextActivatorWrappers.Values.Where(wrapper => wrapper.HelpContextActivator.CanActivate(parameters))))
                {
                    helpContextActivatorWrapper.HelpContextActivator.Activate(parameters);
                    helpActivatorExecuted = true;
                }
            }

            // Not an error: a type with no matching or enabled activator is only logged.
            if (!helpActivatorExecuted)
            {
                Log.DebugFormat("No suitable activator could be found by activating of the help context type {0}", helpContextType);
            }
        }

        /// <summary>
        /// Dictionary.Add throws if the owner already has a reference; UnregisterReference must be
        /// called first to replace it.
        /// </summary>
        public void RegisterReference(object referenceOwner, HelpReference reference)
        {
            m_ReferenceByValue.Add(referenceOwner, reference);
        }

        /// <summary>
        /// Owners without a reference are ignored.
        /// </summary>
        public void UnregisterReference(object referenceOwner)
        {
            if (m_ReferenceByValue.ContainsKey(referenceOwner))
            {
                m_ReferenceByValue.Remove(referenceOwner);
            }
        }

        /// <summary>
        /// Handed to activator configurations as a delegate, so activators read the live
        /// dictionary, including references registered after they were created.
        /// </summary>
        private IDictionary<object, HelpReference> GetHelpReferencesByComponent()
        {
            return m_ReferenceByValue;
        }

        /// <summary>
        /// Order matters: the manager and its activators are created first, then presenters, then
        /// providers. If a presenter fails, the manager is removed again and the caller removes
        /// the owner mapping. A failed provider is ignored.
        /// </summary>
        private bool TryInitializeComponent(string helpContextId, string helpContextType, bool isWorkbenchWindow, out IHelpContext helpContext)
        {
            if (!TryInitializeHelpContextManager(helpContextId, helpContextType))
            {
                helpContext = null;
                return false;
            }

            if (!HelpContextTypeConfigurations.ContainsKey(helpContextType))
            {
                Log.DebugFormat("Can't create help context of the unknown type '{0}'.", helpContextType);
                helpContext = null;
                return false;
            }

            // initialize presenters
            foreach (var helpPresenterConfigurationData in HelpContextTypeConfigurations[helpContextType].Presenters)
            {
                HelpPresenterWrapper helpPresenterWrapper;

                if (!m_HelpContextManagers[helpContextId].TryCreateHelpPresenterWrapper(helpPresenterConfigurationData, out helpPresenterWrapper))
                {
                    m_HelpContextManagers.Remove(helpContextId);
                    helpContext = null;
                    return false;
                }

                if (isWorkbenchWindow && HelpContextTypeConfigurations[helpContextType].HelpDisplayConfigByPresenter.ContainsKey(helpPresenterConfigurationData.Id))
                {
                    foreach (var config in HelpContextTypeConfigurations[helpContextType].HelpDisplayConfigByPresenter[helpPresenterConfigurationData.Id])
                    {
                        RegisterHelpDisplay(new RegisterHelpDisplayRequest(helpContextId, helpPresenterConfigurationData.Id, config.HelpDisplayId, null));
                    }
                }
            }

            // initialize providers
            foreach (var helpProviderConfigurationData in HelpContextTypeConfigurations[helpContextType].Providers)
            {
                m_HelpContextManagers[helpContextId].TryCreateProviderWrapper(helpProviderConfigurationData, out var helpProviderWrapper);
            }

            helpContext = m_HelpContextManagers[helpContextId].HelpContext;
            return true;
        }

        /// <summary>
        /// Creates the manager for one context id and its activators, and adds it to
        /// m_HelpContextManagers only when the id is new and the context type is known.
        /// </summary>
        private bool TryInitializeHelpContextManager(string helpContextId, string helpContextType)
        {
            // check if the id already exists
            if (m_HelpContextManagers.ContainsKey(helpContextId))
            {
                // An existing id is left untouched and reported as failure.
                Log.DebugFormat("Can't create the help context manager. The id '{0}' already exists.", helpContextId);
                return false;
            }

            // Only activator configurations whose HelpContextType equals this type are attached;
            // the manager also receives the full presenter and provider dictionaries and this
            // type's display configurations.
            if (HelpContextTypeConfigurations.ContainsKey(helpContextType))
            {
                // setup the help context manager
                HelpContextManager helpContextManager = new HelpContextManager(
                    new Ixvivex.UI.UA.Help.Contexts.HelpContext { Id = helpContextId, ContextType = helpContextType },
                    HelpContextActivatorConfigurations,
                    HelpPresenterConfigurations, HelpProviderConfigurations,
                    HelpContextTypeConfigurations[helpContextType].HelpDisplayConfigByPresenter,
                    m_ObjectBuilderService, Log);

                // initialize help context activators
                foreach (HelpContextActivatorConfigurationData configuration in
                    HelpContextActivatorConfigurations.Values.Where(helpContextActivatorConfiguration => helpContextActivatorConfiguration.HelpContextType.Equals(helpContextType))
                    .Select(helpContextActivatorConfiguration => helpContextActivatorConfiguration.HelpContextActivatorConfigurationData))
                {
                    // Set right before the wrapper is built so the new activator can reach the
                    // help reference registry.
                    configuration.HelpReferencesByComponent = GetHelpReferencesByComponent;

                    // ConfigureHelpContext adds the owner mapping before calling in, so
                    // RootComponent is the owner of the context being created.
                    if (m_ComponentByHelpContextId.ContainsKey(helpContextId))
                    {
                        configuration.RootComponent = m_ComponentByHelpContextId[helpContextId];
                    }

                    HelpContextActivatorWrapper helpContextActivatorWrapper;
                    // The result is not checked, so an activator that fails to build does not stop
                    // the manager from being created.
                    helpContextManager.TryCreateActivatorWrapper(configuration, out helpContextActivatorWrapper);
                }

                // Added only after all activators were attempted, so a manager is never visible
                // half built.
                m_HelpContextManagers.Add(helpContextId, helpContextManager);
                return true;
            }
            // Reached when no help context type configuration exists for this type.
            Log.DebugFormat("Help context not known: {0}. Could not initialize help system.", helpContextType);
            return false;
        }

        /// <summary>
        /// Built on first use; when several contributions name the same context type, the one with
        /// the highest Priority wins.
        /// </summary>
        private IDictionary<string, HelpContextTypeConfiguration> HelpContextTypeConfigurations
        {
            get
            {
                if (m_HelpContextTypeConfigurations == null)
                {
                    m_HelpContextTypeConfigurations = new Dictionary<string, HelpContextTypeConfiguration>();

                    // EnsureUniqueId is off so duplicate contributions for one type reach
                    // NonUniqueElements and can be compared by priority below.
                    var supplier = new ConfigurationSupplier<HelpContextTypeConfiguration>(
                        m_ExtensionRegistry)
                    { EnsureUniqueId = false, };

                    // reads the help context configuration from the extension point
                    supplier.Fetch("ixvivex.ui.ua.help.helpContextTypes");

                    // Example: priorities 1, then 5, then 5 for one type keep the first entry with
                    // 5, because only a strictly higher priority replaces the stored one.
                    foreach (var helpContextTypeCandidate in supplier.NonUniqueElements)
                    {
                        // if type does not exists yet, register it
                        if (!m_HelpContextTypeConfigurations.ContainsKey(helpContextTypeCandidate.Type))
                        {
                            m_HelpContextTypeConfigurations.Add(helpContextTypeCandidate.Type, helpContextTypeCandidate);
                        }
                        // if type exists already so compare priorities
                        else if (helpContextTypeCandidate.Priority > m_HelpContextTypeConfigurations[helpContextTypeCandidate.Type].Priority)
                        {
                            // and register type if new one has higher priority
                            m_HelpContextTypeConfigurations[helpContextTypeCandidate.Type] = helpContextTypeCandidate;
                        }
                    }
                }

                // Once filled, this dictionary is never rebuilt, so extensions added later are not
                // seen.
                return m_HelpContextTypeConfigurations;
            }
        }

        /// <summary>
        /// Built on first use and limited to providers that some context type lists, so
        /// unreferenced provider contributions are dropped.
        /// </summary>
        private IDictionary<string, IHelpProviderConfiguration> HelpProviderConfigurations
        {
            get
            {
                if (m_HelpProviderConfigurations == null)
                {
                    m_HelpProviderConfigurations = new Dictionary<string, IHelpProviderConfiguration>();

                    // Reads every provider contribution keyed by id.
                    var supplier = new ConfigurationSupplier<HelpProviderConfiguration>(m_ExtensionRegistry);
                    var providerConfigurationsById = supplier.Fetch("ixvivex.ui.ua.help.helpProviders");

                    // Collects each provider id referenced by any context type, with duplicates
                    // skipped.
                    var relevantProviderConfigurations = new List<string>();

                    foreach (var helpContextConfiguration in HelpContextTypeConfigurations.Values)
                    {
                        foreach (var helpProviderConfigurationData in helpContextConfiguration.Providers)
                        {
                            if (!relevantProviderConfigurations.Contains(helpProviderConfigurationData.Id))
                            {
                                relevantProviderConfigurations.Add(helpProviderConfigurationData.Id);
                            }
                        }
                    }

                    foreach (var providerConfigurationKeyValuePair in providerConfigurationsById)
                    {
                        // Filtered by the dictionary key but stored under the configuration's own
                        // Id; a duplicate Id makes Dictionary.Add throw.
                        if (relevantProviderConfigurations.Contains(providerConfigurationKeyValuePair.Key))
                        {
                            m_HelpProviderConfigurations.Add(providerConfigurationKeyValuePair.Value.Id, providerConfigurationKeyValuePair.Value);
                        }
                    }
                }

                return m_HelpProviderConfigurations;
            }
        }

        /// <summary>
        /// Built on first use the same way as the provider configurations: only presenters
        /// referenced by some context type are kept.
        /// </summary>
        private IDictionary<string, IHelpPresenterConfiguration> HelpPresenterConfigurations
        {
            get
            {
                if (m_HelpPresenterConfigurations == null)
                {
                    m_HelpPresenterConfigurations = new Dictionary<string, IHelpPresenterConfiguration>();

                    ConfigurationSupplier<HelpPresenterConfiguration> supplier = new ConfigurationSupplier<HelpPresenterConfiguration>(m_ExtensionRegistry);
                    IDictionary<string, HelpPresenterConfiguration> presenterConfigurationsById = supplier.Fetch("ixvivex.ui.ua.help.helpPresenters");

                    // Each presenter id referenced by any context type, collected once.
                    IList<string> relevantPresenterConfigurations = new List<string>();

                    foreach (var helpContextConfiguration in HelpContextTypeConfigurations.Values)
                    {
                        foreach (var helpPresenterConfigurationData in helpContextConfiguration.Presenters)
                        {
                            if (!relevantPresenterConfigurations.Contains(helpPresenterConfigurationData.Id))
                            {
                                relevantPresenterConfigurations.Add(helpPresenterConfigurationData.Id);
                            }
                        }
                    }

                    // Filtered by the dictionary key and stored under the configuration's Id,
                    // where a duplicate Id makes Add throw.
                    foreach (KeyValuePair<string, HelpPresenterConfiguration> presenterConfigurationKeyValuePair in presenterConfigurationsById)
                    {
                        if (relevantPresenterConfigurations.Contains(presenterConfigurationKeyValuePair.Key))
                        {
                            m_HelpPresenterConfigurations.Add(presenterConfigurationKeyValuePair.Value.Id, presenterConfigurationKeyValuePair.Value);
                        }
                    }
                }

                return m_HelpPresenterConfigurations;
            }
        }

        /// <summary>
        /// Built on first use; keeps only activators whose HelpContextType names a known context
        /// type, which triggers the context type configurations to be read first.
        /// </summary>
        private IDictionary<string, IHelpContextActivatorConfiguration> HelpContextActivatorConfigurations
        {
            get
            {
                if (m_HelpContextActivatorConfigurations == null)
                {
                    m_HelpContextActivatorConfigurations = new Dictionary<string, IHelpContextActivatorConfiguration>();

                    ConfigurationSupplier<HelpContextActivatorConfiguration> supplier = new ConfigurationSupplier<HelpContextActivatorConfiguration>(m_ExtensionRegistry);
                    // Reads every activator contribution keyed by id.
                    IDictionary<string, HelpContextActivatorConfiguration> activatorConfigurationsById = supplier.Fetch("ixvivex.ui.ua.help.helpContextActivators");

                    foreach (HelpContextActivatorConfiguration activatorConfiguration in activatorConfigurationsById.Values)
                    {
                        // Activators for unknown context types are dropped here and never reach
                        // any manager.
                        if (HelpContextTypeConfigurations.Keys.Any(contextType => activatorConfiguration.HelpContextType.Equals(contextType)))
                        {
                            m_HelpContextActivatorConfigurations.Add(activatorConfiguration.Id, activatorConfiguration);
                        }
                    }
                }

                return m_HelpContextActivatorConfigurations;
            }
        }
    }
}
