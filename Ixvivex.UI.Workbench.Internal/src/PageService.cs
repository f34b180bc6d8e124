/*
 * Manages the workbench page by lazily building a page layout provider from the extension
 * registry, then passing show, hide, close and perspective requests to it. The selected part comes
 * in through the provider's SelectedPartChanged event. The service stores it, watches its state,
 * mirrors it into a context activation and re-raises it to its own subscribers. Perspectives come
 * from two dictionaries: user perspectives read from a preference store, and contributed
 * perspectives fetched lazily from an extension point, with user ids checked first. StartCore must
 * run before the user-perspective members, because it loads the store and that dictionary;
 * StopCore drops cached state so the next access rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Workbench.Internal.Resources;

namespace Ixvivex.UI.Workbench.Internal
{
    /// <summary>
    /// The Context attribute declares the same context id that UpdateContext activates, with the
    /// selected part as its activation data.
    /// </summary>
    [LabelDecorator("pageService.labeler", IconId = "defaulticons.service.png")]
    [Service(typeof(IPageService), typeof(PageService), "ixvivex.ui.workbench.pageService", "ixvivex.ui.workbench.internal",
        Name = "Workbench Page Service", Description = "This Service is responsible for the creation and control of workbench pages with it's content and design.")]
    [Context("ixvivex.ui.workbench.context.pageservice", "ixvivex.ui.workbench.internal", typeof(Context),
        Name = "Workbench PageService Context")]
    internal sealed class PageService : Service, IPageService, IResurrectionSupport<IViewPart>
    {
        #region Constants

        private const string OriginalName = "Workbench Page Service";
        private const string Description = "This Service is responsible for the creation and control of workbench pages with it's content and design.";

        #endregion


        #region Object state

        /// <summary>
        /// Injected through the constructor and never reassigned.
        /// </summary>
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly IPreferenceService m_PreferenceService;
        private readonly IPartRegistry m_PartRegistry;
        private readonly IContextService m_ContextService;
        private readonly IStatusService m_StatusService;
        private readonly IUndoRedoManager m_UndoRedoManager;

        /// <summary>
        /// Set only by RetrievePreferenceStore during StartCore, which fails if it stays null;
        /// AddUserPerspective, RemoveUserPerspective and the property-change handler save it.
        /// </summary>
        private IPreferenceStore m_PreferenceStore;
        /// <summary>
        /// Cache filled on the first CurrentPage read and cleared by StopCore; CreatePage does not
        /// refresh it.
        /// </summary>
        private IPage m_CurrentPage;
        /// <summary>
        /// Set by LoadPerspective, or on first read of CurrentPerspective when nothing has been
        /// loaded yet.
        /// </summary>
        private IPerspective m_CurrentPerspective;
        /// <summary>
        /// When false, selection changes reported by the layout provider are ignored.
        /// </summary>
        private bool m_SetSelectedPartOnFocusChange;
        /// <summary>
        /// True only while Resurrect is showing a part; the SelectedPart setter then skips the
        /// context update and the SelectedPartChanged event.
        /// </summary>
        private bool m_RecoveringPart;

        private IWorkbenchConfiguration m_WorkbenchConfiguration;

        /// <summary>
        /// Built on the first access of the PageLayoutProvider property and cleared by StopCore.
        /// </summary>
        private IPageLayoutProvider m_PageLayoutProvider;
        private PerspectiveSettings m_PerspectiveSettings;
        /// <summary>
        /// Never null: the setter maps null to the shared null part, so the StateChanged subscribe
        /// and unsubscribe steps need no null checks.
        /// </summary>
        private IWorkbenchPart m_SelectedPart = NullWorkbenchPart;

        /// <summary>
        /// Null until ContributedPerspectives first reads the extension point, and null again after
        /// StopCore.
        /// </summary>
        private Dictionary<string, PerspectiveConfiguration> m_ContributedPerspectives;
        private static readonly NullWorkbenchPart NullWorkbenchPart = new NullWorkbenchPart();

        #endregion


        #region Constructors

        public PageService(IExtensionRegistry extensionRegistry, IPartRegistry partRegistry, IPreferenceService preferenceService,
            IContextService contextService, IStatusService statusService, IUndoRedoManager undoRedoManager)
        {
            m_ContextService = contextService;
            m_ExtensionRegistry = extensionRegistry;
            m_PartRegistry = partRegistry;
            m_PreferenceService = preferenceService;
            m_StatusService = statusService;
            m_UndoRedoManager = undoRedoManager;

            // Assigned through the property, so the change branch of the setter runs once while
            // SelectedPart is still the shared null part.
            SetSelectedPartOnFocusChange = true;
        }

        #endregion


        #region IPageService Members

        #region Pages

        public IPage CurrentPage
        {
            // The first read may build the layout provider; later reads return the cached page
            // until StopCore clears it.
            get { return m_CurrentPage ?? (m_CurrentPage = PageLayoutProvider.Page); }
        }

        [HierarchyDecorator("ixvivex.ui.workbench.internal.hierarchyDecorator.currentPerspective")]
        public IPerspective CurrentPerspective
        {
            get
            {
                if (m_CurrentPerspective == null)
                {
                    // Takes a snapshot of the current layout with an empty name and the id
                    // "current", because the provider's parameter order is name, then id.
                    IPerspective currentPerspective = PageLayoutProvider.CreatePerspectiveFromCurrentPage(string.Empty, "current");
                    m_CurrentPerspective = currentPerspective;
                }

                return m_CurrentPerspective;
            }
        }

        public bool SetSelectedPartOnFocusChange
        {
            get { return m_SetSelectedPartOnFocusChange; }
            set
            {
                // Only a real change does anything; switching back on gives focus to the selected
                // part's widget if it is visible and not already focused.
                if (m_SetSelectedPartOnFocusChange != value)
                {
                    m_SetSelectedPartOnFocusChange = value;

                    if (m_SetSelectedPartOnFocusChange && SelectedPart != null && SelectedPart.Visible && SelectedPart.Widget != null && !SelectedPart.Widget.Focused)
                    {
                        SelectedPart.Widget.Focus();
                    }
                }
            }
        }

        public IPage CreatePage(string perspectiveId)
        {
            // Applies the perspective and raises PerspectiveChanged, then returns the provider's
            // page.
            LoadPerspective(perspectiveId);
            return PageLayoutProvider.Page;
        }

        public IPage CreatePage(IPerspective perspective)
        {
            LoadPerspective(perspective);
            return PageLayoutProvider.Page;
        }

        #endregion

        public ICollection<IViewPart> AvailableViews
        {
            get { return PageLayoutProvider.AvailableViews; }
        }

        /// <summary>
        /// Resolves the part by type id and recovers a hidden view before showing it, so a view
        /// that was removed earlier comes back.
        /// </summary>
        public IWorkbenchPart Show(string partTypeId)
        {
            if (string.IsNullOrEmpty(partTypeId))
                throw new StringArgumentException("partTypeId");

            IWorkbenchPart part = m_PartRegistry.Get<IWorkbenchPart>(partTypeId);

            RecoverPartIfHidden(part);

            PageLayoutProvider.Show(part);

            return part;
        }

        public void Show(IWorkbenchPart part)
        {
            if (part == null)
                throw new ArgumentNullException("part");

            // Parts created outside the registry are registered here, so that ClosePart can later
            // find them by instance id.
            var partRegistry = (PartRegistry)m_PartRegistry;
            if (!partRegistry.Contains(part))
                partRegistry.RegisterExternalPart(part);

            RecoverPartIfHidden(part);

            PageLayoutProvider.Show(part);

            // Unlike the other Show overloads, this one also moves keyboard focus to the part's
            // widget.
            part.Widget.Focus();
        }

        public void Show(IViewPart view, Area area)
        {
            RecoverPartIfHidden(view);

            PageLayoutProvider.Show(view, area);
        }

        public void Show(IViewPart view, IViewPart layoutPartner, IPartLayout layoutArgs)
        {
            RecoverPartIfHidden(view);

            PageLayoutProvider.Show(view, layoutPartner, layoutArgs);
        }

        /// <summary>
        /// Both ids must be non-empty; each is resolved through the registry before the call goes
        /// to the view-and-partner overload.
        /// </summary>
        public IViewPart Show(string viewTypeId, string layoutPartnerTypeId, IPartLayout layoutArgs)
        {
            if (string.IsNullOrEmpty(viewTypeId))
                throw new StringArgumentException("viewTypeId");

            if (string.IsNullOrEmpty(layoutPartnerTypeId))
                throw new StringArgumentException("layoutPartnerTypeId");

            IViewPart view = m_PartRegistry.Get<IViewPart>(viewTypeId);
            IViewPart layoutPartner = m_PartRegistry.Get<IViewPart>(layoutPartnerTypeId);

            Show(view, layoutPartner, layoutArgs);

            return view;
        }

        /// <summary>
        /// Only view parts can be recovered; any other part in the Hidden state is passed to the
        /// provider unchanged.
        /// </summary>
        private void RecoverPartIfHidden(IWorkbenchPart part)
        {
            if (part.State == WorkbenchPartState.Hidden && part is IViewPart)
                ((IViewPart) part).Recover();
        }

        public void Remove(IViewPart part)
        {
            // Hides the view rather than closing it; a later Show recovers it through
            // RecoverPartIfHidden.
            PageLayoutProvider.Hide(part);
        }

        /// <summary>
        /// The flag wraps Show, so any selection change it causes updates the stored part without
        /// touching the context or raising SelectedPartChanged; the finally block clears the flag
        /// even if Show throws.
        /// </summary>
        public void Resurrect(IViewPart part)
        {
            m_RecoveringPart = true;

            try
            {
                Show(part);
            }
            finally
            {
                m_RecoveringPart = false;
            }
        }

        public void ClosePart(IWorkbenchPart part)
        {
            if (part == null)
                throw new ArgumentNullException("part");

            // Parts are closed by instance id, so this overload only forwards part.Id.
            ClosePart(part.Id);
        }

        public void ClosePart(string partInstanceId)
        {
            // An empty id throws ArgumentException, while an id the registry doesn't know throws
            // PlatformConfigurationException.
            if (string.IsNullOrEmpty(partInstanceId))
                throw new ArgumentException("Part Id cannot be null or empty", "partInstanceId");

            IWorkbenchPart part;
            if (m_PartRegistry.TryGetPartByInstanceId(partInstanceId, out part))
            {
                var viewPart = part as IViewPart;
                // A dirty view handles its dirty state before PartClosing is raised and before any
                // handler can cancel.
                if (viewPart != null && viewPart.Dirty)
                    viewPart.HandleDirtyState();

                var cancelEventArgs = new CancelEventArgs();
                // The sender is the part as a view, which is null for non-view parts; a handler
                // that sets Cancel keeps the part open.
                OnPartClosing(viewPart, cancelEventArgs);

                if (!cancelEventArgs.Cancel)
                {
                    PageLayoutProvider.Close(part);
                }
            }
            else
            {
                throw new PlatformConfigurationException(string.Format(CultureInfo.InvariantCulture,
                    "A part with the id '{0}' could not be found in the part registry.", partInstanceId));
            }
        }

        public IWorkbenchPart SelectedPart
        {
            get { return m_SelectedPart; }
            set
            {
                if (value == null)
                    value = NullWorkbenchPart;

                // Assigning the instance already selected does nothing: no event, context update
                // or status.
                if (ReferenceEquals(m_SelectedPart, value))
                    return;

                // Moves the StateChanged subscription from the old selection to the new one, so
                // only the current selection is watched.
                m_SelectedPart.StateChanged -= SelectedPartStateChanged;
                m_SelectedPart = value;
                m_SelectedPart.StateChanged += SelectedPartStateChanged;

                if (!m_RecoveringPart)
                {
                    UpdateContext(value);
                    RaiseSelectedPartChanged(new WorkbenchPartEventArgs(value));
                }

                // A debug status is reported on every real change, including changes made during
                // Resurrect.
                var status = Status.CreateOperationSucceeded(string.Format("New selected workbench part:{0}", m_SelectedPart.Name));
                status.Severity = StatusSeverity.Debug;
                m_StatusService.HandleStatus(status);
            }
        }

        /// <summary>
        /// When the selected part enters one of the listed states, the selection falls back to the
        /// null part. That runs the setter again, which unsubscribes from this part, updates the
        /// context and raises SelectedPartChanged.
        /// </summary>
        private void SelectedPartStateChanged(object sender, WorkbenchPartStateChangedEventArgs e)
        {
            var workbenchPart = (IWorkbenchPart)sender;

            if (workbenchPart.State == WorkbenchPartState.Closing ||
                workbenchPart.State == WorkbenchPartState.Hidden ||
                workbenchPart.State == WorkbenchPartState.Minimized ||
                workbenchPart.State == WorkbenchPartState.Maximized ||
                workbenchPart.State == WorkbenchPartState.Collapsed ||
                workbenchPart.State == WorkbenchPartState.FlyOut)
            {
                SelectedPart = NullWorkbenchPart;
            }
        }

        /// <summary>
        /// Keeps the page-service context active with the latest part as activation data, updating
        /// it if it is already active and activating it otherwise.
        /// </summary>
        private void UpdateContext(IWorkbenchPart newSelectedPart)
        {
            if (newSelectedPart == null)
            {
                if (m_ContextService.IsActive("ixvivex.ui.workbench.context.pageservice"))
                    m_ContextService.Deactivate("ixvivex.ui.workbench.context.pageservice");
            }
            else
            {
                if (m_ContextService.IsActive("ixvivex.ui.workbench.context.pageservice"))
                    m_ContextService.UpdateActivationData("ixvivex.ui.workbench.context.pageservice", newSelectedPart);
                else
                    m_ContextService.Activate("ixvivex.ui.workbench.context.pageservice", newSelectedPart);
            }
        }

        public event EventHandler<WorkbenchPartEventArgs> SelectedPartChanged;

        /// <summary>
        /// Unknown ids are logged and then raised as PlatformConfigurationException; known ids go
        /// to the IPerspective overload.
        /// </summary>
        public void LoadPerspective(string perspectiveId)
        {
            if (string.IsNullOrEmpty(perspectiveId))
                throw new StringArgumentException("perspectiveId");

            IPerspective perspective;
            if (TryGetPerspective(perspectiveId, out perspective))
            {
                LoadPerspective(perspective);
            }
            else
            {
                string errorMessage = string.Format("A perspective with the id '{0}' does not exist.", perspectiveId);
                Log.Error(errorMessage);
                throw new PlatformConfigurationException(errorMessage);
            }
        }

        public void LoadPerspective(IPerspective perspective)
        {
            if (perspective == null)
                throw new ArgumentNullException("perspective");

            // A perspective records which provider built it, and only perspectives from the
            // current provider can be applied.
            if (!perspective.PageLayoutProviderId.Equals(PageLayoutProvider.Id))
                throw new InvalidOperationException("The perspective was not created for the current PageLayoutProvider.");

            // The order is apply, then store, then raise, so handlers already see the new
            // CurrentPerspective. If ApplyPerspective throws, neither the field nor the event
            // changes.
            PageLayoutProvider.ApplyPerspective(perspective);
            m_CurrentPerspective = perspective;
            RaisePerspectiveChanged(perspective);
        }

        public event EventHandler<PerspectiveChangedEventArgs> PerspectiveChanged;
        public event EventHandler<CancelEventArgs> PartClosing;

        /// <summary>
        /// Also subscribed to the provider's PartClosing in LoadPageLayoutProvider, so closings
        /// started by the provider reach PartClosing handlers with the provider's sender.
        /// </summary>
        private void OnPartClosing(object sender, CancelEventArgs evtArgs)
        {
            EventHandler<CancelEventArgs> temp = PartClosing; // to get rid of race conditions
            temp.InvokeSafe(sender, evtArgs);
        }

        private void RaisePerspectiveChanged(IPerspective newPerspective)
        {
            if (PerspectiveChanged != null)
                PerspectiveChanged(this, new PerspectiveChangedEventArgs(newPerspective));
        }

        /// <summary>
        /// Scans the provider's visible parts and stops at the first one whose TypeId matches; with
        /// no visible parts it returns false.
        /// </summary>
        public bool IsVisible(string partTypeId)
        {
            bool isVisible = false;

            foreach (IWorkbenchPart part in PageLayoutProvider.VisibleParts)
            {
                isVisible |= (part.TypeId == partTypeId);

                if (isVisible)
                    break;
            }

            return isVisible;
        }

        /// <summary>
        /// Ids must be unique across both the contributed and the user sets. Needs StartCore to
        /// have run, because it uses UserPerspectives and m_PreferenceStore.
        /// </summary>
        public void AddUserPerspective(PerspectiveConfiguration perspectiveCfg)
        {
            if (ContributedPerspectives.ContainsKey(perspectiveCfg.Id))
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "A perspective with id '{0}' already exists (contributed). Use IPageService.PerspectiveExists to check if a perspective with the given id is present.", perspectiveCfg.Id));

            if (UserPerspectives.ContainsKey(perspectiveCfg.Id))
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "A perspective with id '{0}' already exists (created by the user) Use IPageService.PerspectiveExists to check if a perspective with the given id is present.", perspectiveCfg.Id));

            UserPerspectives.Add(perspectiveCfg.Id, perspectiveCfg);
            // Adding or removing a perspective saves the store at once.
            m_PreferenceStore.Save();
        }

        public void RemoveUserPerspective(string perspectiveId)
        {
            // Only user perspectives can be removed; contributed ids and unknown ids throw.
            if (!UserPerspectives.ContainsKey(perspectiveId))
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "A user defined perspective with id '{0}' does not exist. Use IPageService.IsUserPerspective to check if a perspective with the given id is present.", perspectiveId));

            UserPerspectives.Remove(perspectiveId);
            m_PreferenceStore.Save();
        }

        public bool PerspectiveExists(string perspectiveId)
        {
            return UserPerspectives.ContainsKey(perspectiveId) || ContributedPerspectives.ContainsKey(perspectiveId);
        }

        public bool IsUserPerspective(string perspectiveId)
        {
            return UserPerspectives.ContainsKey(perspectiveId);
        }

        public IPerspective CreatePerspectiveFromCurrentLayout(string id, string name, string description, string iconId)
        {
            // Id and name must be non-empty; description and icon id may be anything.
            CheckValueCorrectness(id, "Id");
            CheckValueCorrectness(name, "Name");

            // The provider takes name before id. The result is not stored or applied here.
            IPerspective retVal = PageLayoutProvider.CreatePerspectiveFromCurrentPage(name, id);
            retVal.Description = description;
            retVal.IconId = iconId;

            return retVal;
        }

        /// <summary>
        /// Lazy iterator that yields user perspectives first, so the contributed perspectives are
        /// only fetched once enumeration reaches them.
        /// </summary>
        public IEnumerable<PerspectiveConfiguration> AvailablePerspectives
        {
            get
            {
                foreach (var currPerspective in UserPerspectives.Values)
                    yield return currPerspective;

                foreach (var currPerspective in ContributedPerspectives.Values)
                    yield return currPerspective;
            }
        }

        public bool TryGetPerspective(string perspectiveId, out IPerspective perspective)
        {
            if (string.IsNullOrEmpty(perspectiveId))
                throw new StringArgumentException("perspectiveId");

            PerspectiveConfiguration perspectiveConfiguration;

            // User perspectives win when both sets hold the id. Each successful call builds a new
            // IPerspective from the configuration.
            if (UserPerspectives.TryGetValue(perspectiveId, out perspectiveConfiguration))
            {
                perspective = PageLayoutProvider.CreatePerspectiveFromExtension(perspectiveConfiguration);
                return true;
            }
            if (ContributedPerspectives.TryGetValue(perspectiveId, out perspectiveConfiguration))
            {
                perspective = PageLayoutProvider.CreatePerspectiveFromExtension(perspectiveConfiguration);
                return true;
            }

            perspective = null;
            return false;
        }

        #endregion


        #region Overrides

        /// <summary>
        /// Order matters: the store is fetched first, the service fails if it is missing, then its
        /// changes are watched and the user perspectives are read from it.
        /// </summary>
        protected override void StartCore()
        {
            base.StartCore();

            RetrievePreferenceStore();

            // RetrievePreferenceStore leaves the store null when the preference service lacks it,
            // so the service cannot start without it.
            if (m_PreferenceStore == null)
                throw new PlatformRuntimeException("Exception should have been thrown, because perspective settings could not be retrieved. Going to fail...");

            m_PreferenceStore.PropertyChanged += PreferenceStorePropertyChanged;

            RetrieveUserPerspectives();
        }

        protected override void StopCore()
        {
            base.StopCore();

            // The next access to PageLayoutProvider, ContributedPerspectives, CurrentPage or
            // CurrentPerspective rebuilds them; the perspective settings and the selected part are
            // kept.
            UserPerspectives = null;
            m_ContributedPerspectives = null;
            m_PageLayoutProvider = null;
            m_CurrentPage = null;
            m_CurrentPerspective = null;
        }

        #endregion


        #region IWorkbenchPageServiceObject

        [OptionalDependency]
        public IWorkbenchConfiguration WorkbenchConfiguration
        {
            // Optional dependency; when none is injected, the shared Instance is used.
            get { return m_WorkbenchConfiguration ?? Internal.WorkbenchConfiguration.Instance; }
            set { m_WorkbenchConfiguration = value; }
        }

        [HierarchyDecorator("ixvivex.ui.workbench.internal.pageLayoutProviderToPageService")]
        private IPageLayoutProvider PageLayoutProvider
        {
            get
            {
                // Built on first use from the configured provider id.
                if (m_PageLayoutProvider == null)
                    LoadPageLayoutProvider(WorkbenchConfiguration.PageLayoutProviderId);

                return m_PageLayoutProvider;
            }
        }

        /// <summary>
        /// A known id builds a transient provider, passes it the configuration and hooks its
        /// events. An unknown id that is not the fallback id logs a warning and retries once with
        /// the fallback id. If the fallback is missing as well, PlatformConfigurationException is
        /// thrown, so the recursion never goes deeper than one level.
        /// </summary>
        private void LoadPageLayoutProvider(string id)
        {
            IExtension extension;
            if (m_ExtensionRegistry.TryGetExtension(id, out extension))
            {
                m_PageLayoutProvider = extension.BuildTransient<IPageLayoutProvider>();

                if (Log.IsDebugEnabled)
                    Log.DebugFormat(CultureInfo.InvariantCulture, " * PageLayoutProvider '{0}' is used.", id);

                // The configuration is set before the event handlers are attached.
                m_PageLayoutProvider.WorkbenchConfiguration = WorkbenchConfiguration;
                m_PageLayoutProvider.SelectedPartChanged += LayoutProviderSelectedPartChanged;
                m_PageLayoutProvider.PartClosing += OnPartClosing;
            }
            else
            {
                if (id != "ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider")
                {
                    if (Log.IsWarnEnabled)
                    {
                        Log.WarnFormat("The requested PageLayoutProvider '{0}' was not found. Workbench falls back to the workbench default. (WeifenLuo DockPanelSuite: '{1}')",
                            WorkbenchConfiguration.PageLayoutProviderId, "ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider");
                    }

                    LoadPageLayoutProvider("ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider");
                }
                else
                {
                    throw new PlatformConfigurationException(Messages.LoadPageLayoutProviderFailed);
                }
            }
        }

        private void RetrievePreferenceStore()
        {
            // On success the store's settings are read at once; otherwise default settings are
            // created.
            if (m_PreferenceService.TryGetStore("ixvivex.ui.workbench.internal.perspectivePreferenceStore", out m_PreferenceStore))
            {
                RetrievePerspectivesSettings();
            }
            else
            {
                m_PerspectiveSettings = new PerspectiveSettings();
            }
        }

        private void RetrievePerspectivesSettings()
        {
            // The store's inner preferences must be PerspectiveSettings, otherwise
            // PlatformConfigurationException is thrown.
            m_PerspectiveSettings = m_PreferenceStore.GetInnerPreferences() as PerspectiveSettings;
            if (m_PerspectiveSettings == null)
                throw new PlatformConfigurationException(
                    string.Format(CultureInfo.InvariantCulture, "The requested preference store ('{0}') was not of type '{1}'.",
                        "ixvivex.ui.workbench.internal.perspectivePreferenceStore", typeof(PerspectiveSettings).Name));
        }

        /// <summary>
        /// Every property change saves the store, reports a status and re-reads the settings object
        /// from it.
        /// </summary>
        private void PreferenceStorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            m_PreferenceStore.Save();
            m_StatusService.HandleStatus(Status.CreateOperationSucceeded("Stored perspective settings."));

            RetrievePerspectivesSettings();
        }

        private void RetrieveUserPerspectives()
        {
            UserPerspectives = PerspectiveSettings.UserPerspectives;
        }

        private void LayoutProviderSelectedPartChanged(object sender, WorkbenchPartEventArgs e)
        {
            // Ignored while disabled or while an undo or redo runs, so those operations do not
            // move the selection.
            if (!SetSelectedPartOnFocusChange || m_UndoRedoManager.UndoRedoInProgress)
                return;

            SelectedPart = e.Part;

            if (Log.IsDebugEnabled)
                Log.DebugFormat(CultureInfo.InvariantCulture, "~~ Selected Part: {0}", e.Part);
        }

        /// <summary>
        /// Calls each handler on its own so that the failing handler's target can be logged. The
        /// exception is then rethrown, so handlers later in the list are not called.
        /// </summary>
        private void RaiseSelectedPartChanged(WorkbenchPartEventArgs e)
        {
            if (SelectedPartChanged == null)
                return;

            foreach (Delegate currDelegate in SelectedPartChanged.GetInvocationList())
            {
                try
                {
                    EventHandler<WorkbenchPartEventArgs> currEventHandler = currDelegate as EventHandler<WorkbenchPartEventArgs>;

                    if (currEventHandler != null)
                        currEventHandler(this, e);
                }
                catch (Exception exception)
                {
                    string errorMessage = string.Format(CultureInfo.InvariantCulture,
                        "The EventHandler (target: '{0}') threw an Exception on selected WorkbenchPart change.", currDelegate.Target);
                    Log.Error(errorMessage, exception);
                    throw;
                }
            }
        }

        #endregion


        #region Utility methods

        /// <summary>
        /// Reads the settings from the store if they have not been loaded, and asserts they are
        /// present before returning them.
        /// </summary>
        private PerspectiveSettings PerspectiveSettings
        {
            get
            {
                if (m_PerspectiveSettings == null)
                    RetrievePerspectivesSettings();

                Trace.Assert(m_PerspectiveSettings != null);
                return m_PerspectiveSettings;
            }
        }

        /// <summary>
        /// Assigned from the perspective settings in StartCore and set to null by StopCore.
        /// </summary>
        private Dictionary<string, PerspectiveConfiguration> UserPerspectives { get; set; }

        [HierarchyDecoratorCategory("User Perspectives", "user.perspectives")]
        private IEnumerable<PerspectiveConfiguration> UserPerspectiveCollection
        {
            get { return UserPerspectives.Values; }
        }

        private Dictionary<string, PerspectiveConfiguration> ContributedPerspectives
        {
            get
            {
                if (m_ContributedPerspectives == null)
                {
                    // Reads every configuration contributed to the perspectives extension point
                    // and copies them into a dictionary keyed by id.
                    var supplier = new ConfigurationSupplier<PerspectiveConfiguration>(m_ExtensionRegistry);
                    IDictionary<string, PerspectiveConfiguration> newContributedPerspectives = supplier.Fetch("ixvivex.ui.workbench.perspectives");

                    m_ContributedPerspectives = new Dictionary<string, PerspectiveConfiguration>();
                    foreach (KeyValuePair<string, PerspectiveConfiguration> currPair in newContributedPerspectives)
                    {
                        m_ContributedPerspectives.Add(currPair.Key, currPair.Value);
                    }
                }

                return m_ContributedPerspectives;
            }
        }

        [HierarchyDecoratorCategory("Contributed Perspectives", "contributed.perspectives")]
        private IEnumerable<PerspectiveConfiguration> ContributedPerspectivesCollection
        {
            get { return ContributedPerspectives.Values; }
        }

        /// <summary>
        /// Fails with InvalidOperationException, not an argument exception, when the value is null
        /// or empty.
        /// </summary>
        private static void CheckValueCorrectness(string value, string valueName)
        {
            if (string.IsNullOrEmpty(value))
                throw new InvalidOperationException("The value for the perspective's property " + valueName + " should not be null or empty!");
        }

        #endregion
    }
}
