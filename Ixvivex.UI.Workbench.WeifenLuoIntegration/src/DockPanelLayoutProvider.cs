/*
 * Lays out workbench view and toolbar parts on a DockPanel Suite docking page and tracks which
 * part is selected. The page is built lazily by the explicit IPageLayoutProvider.Page getter, and
 * the other members read it afterwards. Each view gets one cached ViewDockContent wrapper, and
 * each toolbar becomes a tool strip in the page's top panel. Showing a hidden view tries, in turn,
 * its last recorded placement, an area named by the current perspective, its preferred areas and
 * finally the document area. Closing a view records its path in the pane tree, so the next view of
 * the same type can be placed back on that branch. Skin preferences are turned into a
 * DockPanelSkin and applied again whenever the preference store changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.WinForms.Utilities;
using WeifenLuo.WinFormsUI.Docking;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    /// <summary>
    /// Registered as the page layout provider extension. The class also implements IMessageFilter,
    /// but CreatePage installs it as a filter only when running under Mono.
    /// </summary>
    [Extension("ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider",
        "ixvivex.ui.workbench.weifenLuoIntegration", "ixvivex.ui.workbench.pageLayoutProvider", typeof(DockPanelLayoutProvider),
        Name = OriginalName, Description = "Provides a GUI implementation based on DockPanel Suite by Weifen Luo.")]
    sealed class DockPanelLayoutProvider : IPageLayoutProvider, IMessageFilter
    {
        #region Constants
        /// <summary>
        /// The display name of this layout provider extension.
        /// </summary>
        private const string OriginalName = "DockPanel Suite GUI";
        #endregion

        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly IIconResourceService m_IconResourceService;
        private readonly IPartRegistry m_PartRegistry;
        private readonly IStatusService m_StatusService;
        private readonly IObjectBuilderService m_ObjectBuilder;
        private readonly IKeyBindingService m_KeyBindingService;
        private readonly IPreferenceService m_PreferenceService;
        /// <summary>
        /// Incremented on each CreatePage call, so pages are named Page0, Page1 and so on.
        /// </summary>
        private int m_PageCounter;

        #region (private final) Dictionary _m_AvailableContents
        /// <summary>
        /// Holds one ViewDockContent per view part. GetViewDockContent fills it and closing a view
        /// empties its entry. Detaching contents for a new perspective keeps the entries, so a view
        /// shown again reuses its wrapper.
        /// </summary>
        private readonly IDictionary<IViewPart, ViewDockContent> m_AvailableContents =
            new Dictionary<IViewPart, ViewDockContent>();

        private IDictionary<IViewPart, ViewDockContent> AvailableContents
        {
            get
            {
                return m_AvailableContents;
            }
        }
        #endregion

        #region (private final) Dictionary _m_ActiveToolStrips
        /// <summary>
        /// Tool strips created by ShowToolbar, keyed by their toolbar part. Hide leaves entries
        /// here, and DetachToolbars clears the whole map.
        /// </summary>
        private readonly Dictionary<IWorkbenchPart, ToolStrip> m_ActiveToolStrips;
        #endregion

        #region DockPanelSuitePage _m_Page
        /// <summary>
        /// Null until the explicit IPageLayoutProvider.Page getter runs CreatePage. The private
        /// Page property, Areas and the Show paths read this field without creating it, so that
        /// getter has to run first.
        /// </summary>
        private DockPanelPage m_Page;

        private DockPanelPage Page
        {
            get
            {
                return m_Page;
            }
        }
        #endregion

        #region (private final) Dictionary<String, DockPanelLayoutCache.PartConfiguration> _m_PartPlacementHistory
        /// <summary>
        /// Last recorded placement for each view type id, written when a view's dock content
        /// closes. Because the key is the type id and not the instance, a newly created view of the
        /// same type goes back to where the previous one was.
        /// </summary>
        private readonly Dictionary<string, LayoutPositionMemento> m_PartPlacementHistory;

        private IDictionary<string, LayoutPositionMemento> PartPlacementHistory
        {
            get
            {
                return m_PartPlacementHistory;
            }
        }
        #endregion

        #region Object _m_SelectedPart
        private IWorkbenchPart m_SelectedPart;

        public IWorkbenchPart SelectedPart
        {
            get
            {
                return m_SelectedPart;
            }
            private set
            {
                // Once a part has been selected, this setter cannot put the selection back to
                // null.
                if (value == null)
                {
                    throw new ArgumentNullException("value", "SelectedPart can not be set to null.");
                }

                // Re-selecting the same instance raises no event. This matters because
                // ActiveContentChanged, the Activated handler and the message filter can all
                // report the same part one after another.
                if (ReferenceEquals(m_SelectedPart, value)) return;

                m_SelectedPart = value;

                RaiseSelectedPartChanged(value);
            }
        }
        #endregion

        #region DockPanelSuiteSkinSettings _m_SkinSettings
        private DockPanelSkinSettings m_SkinSettings;

        public DockPanelSkinSettings SkinSettings
        {
            get
            {
                // The store is looked up and subscribed to only while the field is null, so a
                // loaded value is reused on every later read.
                if (m_SkinSettings == null)
                {
                    //We murder the Law of Demeter here.

                    var skinSettingsStore = m_PreferenceService.GetStore(
                        "ixvivex.ui.workbench.dockPanelSuiteIntegration.preferenceStore.dockPanelSkin");

                    m_SkinSettings = (DockPanelSkinSettings)skinSettingsStore.GetInnerPreferences();

                    // Each preference change is saved at once, and ApplySkin rebuilds the skin
                    // from the current settings, so edits show on the open page.
                    skinSettingsStore.PropertyChanged += (s, e) =>
                    {
                        skinSettingsStore.Save();
                        ApplySkin();
                    };
                }
                return m_SkinSettings;
            }
            set
            {
                // A value set here makes the getter skip the store lookup, so no change
                // subscription is made for it.
                m_SkinSettings = value;
            }
        }
        #endregion

        #region IToolbarFactory _m_ToolbarFactory
        private IToolbarFactory m_ToolbarFactory;

        /// <summary>
        /// Gets or sets the toolbar factory for the currently operated workbench.
        /// </summary>
        /// <exception cref="PlatformConfigurationException">No toolbar factory has been configured.</exception>
        /// <exception cref="InvalidOperationException">The toolbar factory has been set to another object earlier.</exception>
        /// <exception cref="ArgumentNullException">The value to be set is `null`.</exception>
        public IToolbarFactory ToolbarFactory
        {
            get
            {
                // Built on first read from the extension registered under
                // WorkbenchConfiguration.ToolbarProviderId. That property is settable, so it must
                // be assigned before the first read.
                if (m_ToolbarFactory == null)
                {
                    IExtension extension;

                    if (m_ExtensionRegistry.TryGetExtension(WorkbenchConfiguration.ToolbarProviderId, out extension))
                    {
                        m_ToolbarFactory =
                            m_ObjectBuilder.BuildTransient<IToolbarFactory>(extension.Implementation);
                    }
                    else
                    {
                        throw new
                            PlatformConfigurationException(
                            string.Format("The given ToolbarFactory ('{0}') is not available in the ExtensionRegistry.",
                                          WorkbenchConfiguration.ToolbarProviderId));
                    }
                }

                return m_ToolbarFactory;
            }
            set
            {
                // Any earlier read of the getter fills the field, so the setter only succeeds
                // before the factory has been read.
                if (m_ToolbarFactory != null)
                {
                    throw new
                        InvalidOperationException(
                        "Tool bar factory can only be set once. Changing the factory after the initial setup is not supported.");
                }

                if (value == null)
                {
                    throw new
                        ArgumentNullException("Tool bar factory can't be null. Check the calling code.");
                }

                m_ToolbarFactory = value;
            }
        }
        #endregion

        /// <summary>
        /// Only stores the services and creates the two maps; no page exists until CreatePage runs.
        /// </summary>
        public DockPanelLayoutProvider(
            IExtensionRegistry extensionRegistry,
            IIconResourceService iconResourceService,
            IPartRegistry partRegistry,
            IStatusService statusService,
            IObjectBuilderService objectBuilder,
            IKeyBindingService keyBindingService,
            IPreferenceService preferenceService)
        {
            m_ExtensionRegistry = extensionRegistry;
            m_IconResourceService = iconResourceService;
            m_PartRegistry = partRegistry;
            m_StatusService = statusService;
            m_ObjectBuilder = objectBuilder;
            m_KeyBindingService = keyBindingService;
            m_PreferenceService = preferenceService;
            m_ActiveToolStrips = new Dictionary<IWorkbenchPart, ToolStrip>();
            m_PartPlacementHistory = new Dictionary<string, LayoutPositionMemento>();
        }

        public ICollection<Area> Areas
        {
            get
            {
                // Only panes tagged with an Area are counted. A new list is built on each read,
                // and the page must already exist.
                ICollection<Area> detectedAreas = new List<Area>();

                foreach (DockPane p in Page.DockSpace.Panes)
                {
                    if (p.Tag is Area)
                    {
                        detectedAreas.Add(p.Tag as Area);
                    }
                }

                return detectedAreas;
            }
        }

        public ICollection<IViewPart> AvailableViews
        {
            get
            {
                // Returns the dictionary's live key collection, so the result changes as views are
                // shown and closed.
                return AvailableContents.Keys;
            }
        }

        private Perspective CurrentPerspective { get; set; }

        public string Id
        {
            get
            {
                return "ixvivex.ui.workbench.dockPanelSuiteIntegration.dockPanelLayoutProvider";
            }
        }

        #region IPage PageControl
        /// <summary>
        /// Gets the GUI object of the currently operated environment.
        /// </summary>
        IPage IPageLayoutProvider.Page
        {
            get
            {
                // Creates the page on first access; later reads return the same page.
                return Page ?? CreatePage();
            }
        }
        #endregion

        public IPageLayout PageConfiguration
        {
            get
            {
                // Wraps the page in a new layout object on every read.
                return new DockPanelPageLayout(Page);
            }
        }

        #region ICollection<WorkbenchPartDecorator> VisibleParts
        [HierarchyDecoratorCategory("Visible",
            "ixvivex.ui.workbench.weifenluoIntegration.hierarchy.visibleViewParts2DockPanelLayoutProvider")]
        public ICollection<IWorkbenchPart> VisibleParts
        {
            get
            {
                // Copies the lazy sequence into a list, so callers get a snapshot that later
                // layout changes do not alter.
                return new List<IWorkbenchPart>(VisiblePartsEnumerable);
            }
        }

        ///<summary>
        ///Gets all parts that are currently visible.
        ///</summary>
        private IEnumerable<IWorkbenchPart> VisiblePartsEnumerable
        {
            get
            {
                //First iterate over contents areas
                foreach (var content in Page.DockSpace.Contents)
                {
                    //dummy content indicates end of list
                    if (!(content is ViewDockContent) || ((ViewDockContent)content).Name == "Dummy") break;

                    // Enumeration stops at the first content that is not a ViewDockContent or is
                    // named Dummy, so nothing listed after it is reported. Before that point,
                    // views that are not visible are skipped one by one.
                    IWorkbenchPart workbenchPart = ((ViewDockContent)content).ViewPart;

                    if (workbenchPart.Visible)
                        yield return workbenchPart;
                }

                //Secondly iterate over toolbars
                foreach (var activeToolStrip in m_ActiveToolStrips.Keys)
                {
                    // The part of every tracked tool strip is reported, including strips hidden
                    // through Hide, because hiding a toolbar keeps its map entry.
                    yield return activeToolStrip;
                }
            }           
        }
        #endregion

        [OptionalDependency]
        public IWorkbenchConfiguration WorkbenchConfiguration { get; set; }

        #region ApplyPerspective
        public void ApplyPerspective(IPerspective perspective)
        {
            // Loading start and end are reported through the status service around the layout
            // work.
            var statUs = Status.CreateOperationSucceeded(string.Format("Loading perspective: {0}", perspective.Name));
            statUs.Id = "ixvivex.ui.workbench.status.loadingPerspective";
            statUs.Severity = StatusSeverity.Information;
            m_StatusService.HandleStatus(statUs);

            // All dock contents and tool strips come off the page before the helper builds the new
            // layout. Contents stay cached in AvailableContents, while tool strips are disposed.
            DetachDockContents();
            DetachToolbars();

            // GetViewDockContent is passed in so the helper reuses or creates the cached wrappers.
            // The cast yields null for an IPerspective that is not a Perspective.
            DockPanelPerspectiveHelper.ApplyPerspective(Page, perspective as Perspective, GetViewDockContent,
                                                        ToolbarFactory, m_PartRegistry,
                                                        this, m_IconResourceService, m_KeyBindingService, m_StatusService);
            // Kept for ShowView, which asks it for an area that matches a view's type id.
            CurrentPerspective = perspective as Perspective;

            // Focus goes back to the form that holds the page once the new layout is in place.
            Page.ParentForm.Focus();

            statUs = Status.CreateOperationSucceeded(string.Format("Loaded perspective: {0}", perspective.Name));
            statUs.Id = "ixvivex.ui.workbench.status.loadedPerspective";
            statUs.Severity = StatusSeverity.Information;
            m_StatusService.HandleStatus(statUs);
        }
        #endregion

        #region Close
        public void Close(IWorkbenchPart part)
        {
            // A view is closed through its dock handler and dropped from the cache. A tracked
            // toolbar is removed from the top panel and untracked. Either way, the part itself is
            // closed and disposed at the end.
            if (part is IViewPart)
            {
                var vPart = part as IViewPart;
                ViewDockContent dockContent;
                if (AvailableContents.TryGetValue(vPart, out dockContent))
                {
                    dockContent.DockHandler.Close();

                    AvailableContents.Remove(vPart);
                }
            }
            else if (m_ActiveToolStrips.ContainsKey(part))
            {
                var strip = m_ActiveToolStrips[part];
                // Only the top tool strip panel is searched, which is the panel ShowToolbar adds
                // strips to.
                Page.TopToolStripPanel.Controls.Remove(strip);
                m_ActiveToolStrips.Remove(part);
            }

            part.Close();
            part.Dispose();
        }
        #endregion

        public IPerspective CreatePerspectiveFromCurrentPage(string name, string id)
        {
            return new Perspective(Page, name, id);
        }

        public IPerspective CreatePerspectiveFromExtension(PerspectiveConfiguration extension)
        {
            return new Perspective(extension);
        }

        #region Hide (IWorkbenchPart part)
        public void Hide(IWorkbenchPart part)
        {
            if (part is IViewPart)
            {
                var viewPart = (IViewPart)part;
                // The view is hidden first. Its dock content, if cached and not already hidden, is
                // then hidden and detached from the panel, so ShowView later treats it as hidden
                // and places it again.
                viewPart.Hide();

                ViewDockContent dockContent;
                if (AvailableContents.TryGetValue(viewPart, out dockContent) && !dockContent.DockHandler.IsHidden)
                {
                    dockContent.DockHandler.Hide();
                    dockContent.DockHandler.DockPanel = null;
                }
            }
            else if (part is IToolbarPart)
            {
                ((IToolbarPart)part).Widget.Hide();
            }
        }
        #endregion

        #region Show (IWorkbenchPart part)
        public void Show(IWorkbenchPart part)
        {
            // The work runs through the page's InvokeSafe helper, which needs the page to exist
            // already.
            Page.InvokeSafe(() => DoShow(part));
        }

        private void DoShow(IWorkbenchPart part)
        {
            // Parts that are neither views nor toolbars are ignored.
            if (part is IViewPart)
            {
                ShowView(part as IViewPart);
            }
            else if (part is IToolbarPart)
            {
                ShowToolbar(part);
            }
        }
        #endregion

        #region Show (IViewPart view, Area area)
        public void Show(IViewPart view, Area area)
        {
            Page.InvokeSafe(() => DoShow(view, area));
        }

        private void DoShow(IViewPart view, Area area)
        {
            var content = GetViewDockContent(view);
            DockPane availableTargetPane;

            // The pane is looked up by area name, or created for a known default area name.
            if (TryFindPaneMatchingSpecificArea(content, area, out availableTargetPane))
            {
                IDockContent hintContent = null;
                // The hint keeps a view in its tab position when it is already in the target pane.
                // For example, with contents [X, V, Y], V is at index 1, which is less than 2, so
                // Y becomes the hint and V is reinserted before Y. If V is last or absent, the
                // hint stays null.
                var areaPaneContentsCount = availableTargetPane.Contents.Count;
                for (var contentINo = 0; contentINo < areaPaneContentsCount; contentINo++)
                {
                    if (ReferenceEquals(availableTargetPane.Contents[contentINo], content) && contentINo < areaPaneContentsCount - 1)
                    {
                        hintContent = availableTargetPane.Contents[contentINo + 1];
                    }
                }

                content.Show(availableTargetPane, hintContent);
            }
            else
            {
                // Without a matching pane, the view opens as a document.
                content.Show(m_Page.DockSpace, DockState.Document);
            }
        }
        #endregion

        #region void Show (IViewPart view, IViewPart layoutPartner, IPartLayout layoutArgs)
        public void Show(IViewPart view, IViewPart layoutPartner, IPartLayout layoutArgs)
        {
            Page.InvokeSafe(() => DoShow(view, layoutPartner, layoutArgs));
        }

        private void DoShow(IViewPart view, IViewPart layoutPartner, IPartLayout layoutArgs)
        {
            ViewDockContent partnerContent;
            // The partner must already have a dock content in this provider. Otherwise an error
            // status is reported and the view is not shown at all.
            if (!AvailableContents.TryGetValue(layoutPartner, out partnerContent))
            {
                SetStatus(
                    string.Format("The view '{0}' can not be placed at the desired position, because the view it should be placed next to ('{1}') is not available in the workbench layout",
                                  view.Name, layoutPartner.Name),
                    StatusSeverity.Error);
                return;
            }

            var content = GetViewDockContent(view);
            // Docks the view beside the partner's pane on the converted side, splitting by the
            // layout's proportion.
            content.Show(partnerContent.DockHandler.Pane, ConvertAlignment(layoutArgs.Alignment), layoutArgs.Proportion);
        }
        #endregion

        #region event EventHandler SelectedPartChanged
        public event EventHandler<WorkbenchPartEventArgs> SelectedPartChanged;
        #endregion

        private DockPanelSkin CreateSkinFromSettings()
        {
            // Reads m_SkinSettings directly, so it relies on ApplySkin having read the
            // SkinSettings property first to load the field. The tool window dock strip reuses the
            // document dock strip settings.
            var result = new DockPanelSkin();

            ///// DockPaneStripSkin /////
            //Document Tabs
            result.DockPaneStripSkin.DocumentGradient.ActiveTabGradient.StartColor = m_SkinSettings.DocumentActiveTabGradientStartColor;
            result.DockPaneStripSkin.DocumentGradient.ActiveTabGradient.EndColor = m_SkinSettings.DocumentActiveTabGradientEndColor;
            result.DockPaneStripSkin.DocumentGradient.ActiveTabGradient.TextColor = m_SkinSettings.DocumentActiveTabGradientTextColor;
            result.DockPaneStripSkin.DocumentGradient.ActiveTabGradient.LinearGradientMode =
                m_SkinSettings.DocumentActiveTabGradientMode;
            result.DockPaneStripSkin.DocumentGradient.InactiveTabGradient.StartColor = m_SkinSettings.DocumentInactiveTabGradientStartColor;
            result.DockPaneStripSkin.DocumentGradient.InactiveTabGradient.EndColor = m_SkinSettings.DocumentInactiveTabGradientEndColor;
            result.DockPaneStripSkin.DocumentGradient.InactiveTabGradient.TextColor = m_SkinSettings.DocumentInactiveTabGradientTextColor;
            result.DockPaneStripSkin.DocumentGradient.InactiveTabGradient.LinearGradientMode =
                m_SkinSettings.DocumentInactiveTabGradientMode;
            result.DockPaneStripSkin.DocumentGradient.DockStripGradient.StartColor = m_SkinSettings.DocumentDockStripGradientStartColor;
            result.DockPaneStripSkin.DocumentGradient.DockStripGradient.EndColor = m_SkinSettings.DocumentDockStripGradientEndColor;
            result.DockPaneStripSkin.DocumentGradient.DockStripGradient.LinearGradientMode = m_SkinSettings.DocumentDockStripGradientMode;

            //ToolWindow Tabs
            result.DockPaneStripSkin.ToolWindowGradient.ActiveTabGradient.StartColor =
                m_SkinSettings.ToolWindowActiveTabGradientStartColor;
            result.DockPaneStripSkin.ToolWindowGradient.ActiveTabGradient.EndColor =
                m_SkinSettings.ToolWindowActiveTabGradientEndColor;
            result.DockPaneStripSkin.ToolWindowGradient.ActiveTabGradient.TextColor =
                m_SkinSettings.ToolWindowActiveTabGradientTextColor;
            result.DockPaneStripSkin.ToolWindowGradient.ActiveTabGradient.LinearGradientMode =
                m_SkinSettings.ToolWindowActiveTabGradientMode;

            result.DockPaneStripSkin.ToolWindowGradient.InactiveTabGradient.StartColor = m_SkinSettings.ToolWindowInactiveTabGradientStartColor;
            result.DockPaneStripSkin.ToolWindowGradient.InactiveTabGradient.EndColor = m_SkinSettings.ToolWindowInactiveTabGradientEndColor;
            result.DockPaneStripSkin.ToolWindowGradient.InactiveTabGradient.TextColor = m_SkinSettings.ToolWindowInactiveTabGradientTextColor;
            result.DockPaneStripSkin.ToolWindowGradient.InactiveTabGradient.LinearGradientMode =
                m_SkinSettings.ToolWindowInactiveTabGradientMode;

            result.DockPaneStripSkin.ToolWindowGradient.ActiveCaptionGradient.StartColor =
                m_SkinSettings.ToolWindowActiveCaptionGradientStartColor;
            result.DockPaneStripSkin.ToolWindowGradient.ActiveCaptionGradient.EndColor =
                m_SkinSettings.ToolWindowActiveCaptionGradientEndColor;
            result.DockPaneStripSkin.ToolWindowGradient.ActiveCaptionGradient.TextColor =
                m_SkinSettings.ToolWindowActiveCaptionGradientTextColor;
            result.DockPaneStripSkin.ToolWindowGradient.ActiveCaptionGradient.LinearGradientMode =
                m_SkinSettings.ToolWindowActiveCaptionGradientMode;

            result.DockPaneStripSkin.ToolWindowGradient.InactiveCaptionGradient.StartColor = m_SkinSettings.ToolWindowInactiveCaptionGradientStartColor;
            result.DockPaneStripSkin.ToolWindowGradient.InactiveCaptionGradient.EndColor = m_SkinSettings.ToolWindowInactiveCaptionGradientEndColor;
            result.DockPaneStripSkin.ToolWindowGradient.InactiveCaptionGradient.TextColor = m_SkinSettings.ToolWindowInactiveCaptionGradientTextColor;
            result.DockPaneStripSkin.ToolWindowGradient.InactiveCaptionGradient.LinearGradientMode =
                m_SkinSettings.ToolWindowInactiveCaptionGradientMode;
            result.DockPaneStripSkin.ToolWindowGradient.DockStripGradient.StartColor = m_SkinSettings.DocumentDockStripGradientStartColor;
            result.DockPaneStripSkin.ToolWindowGradient.DockStripGradient.EndColor = m_SkinSettings.DocumentDockStripGradientEndColor;
            result.DockPaneStripSkin.ToolWindowGradient.DockStripGradient.LinearGradientMode = m_SkinSettings.DocumentDockStripGradientMode;

            ///// AutoHideStripSkin /////
            result.AutoHideStripSkin.TabGradient.StartColor = m_SkinSettings.ToolWindowInactiveTabGradientStartColor;
            result.AutoHideStripSkin.TabGradient.EndColor = m_SkinSettings.ToolWindowInactiveTabGradientEndColor;
            result.AutoHideStripSkin.TabGradient.TextColor = m_SkinSettings.ToolWindowInactiveTabGradientTextColor;
            result.AutoHideStripSkin.TabGradient.LinearGradientMode = m_SkinSettings.ToolWindowInactiveTabGradientMode;

            result.AutoHideStripSkin.DockStripGradient.StartColor = m_SkinSettings.DocumentDockStripGradientStartColor;
            result.AutoHideStripSkin.DockStripGradient.EndColor = m_SkinSettings.DocumentDockStripGradientEndColor;
            result.AutoHideStripSkin.DockStripGradient.LinearGradientMode = m_SkinSettings.DocumentDockStripGradientMode;

            return result;
        }

        private void ApplySkin()
        {
            // Reading the property loads the settings from the preference store on first use,
            // which CreateSkinFromSettings depends on.
            if (SkinSettings == null) return;
            // DockPanelSuite 3.x keeps the skin in the theme.
            DockPanelSkin skin = CreateSkinFromSettings();
            // Only the two strip skins on the theme's skin are replaced.
            m_Page.DockSpace.Theme.Skin.DockPaneStripSkin = skin.DockPaneStripSkin;
            m_Page.DockSpace.Theme.Skin.AutoHideStripSkin = skin.AutoHideStripSkin;

            // The panel and its children are invalidated first. Each dock window and float window
            // is then invalidated too, so every surface repaints with the new colours.
            m_Page.DockSpace.Invalidate(true);

            foreach (var window in m_Page.DockSpace.DockWindows)
            {
                window.Invalidate(true);
            }
            foreach (var window in m_Page.DockSpace.FloatWindows)
            {
                window.Invalidate(true);
            }
        }

        private static DockAlignment ConvertAlignment(Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Left:
                    return global::WeifenLuo.WinFormsUI.Docking.DockAlignment.Left;
                case Alignment.Right:
                    return global::WeifenLuo.WinFormsUI.Docking.DockAlignment.Right;
                case Alignment.Top:
                    return global::WeifenLuo.WinFormsUI.Docking.DockAlignment.Top;
                case Alignment.Bottom:
                    return global::WeifenLuo.WinFormsUI.Docking.DockAlignment.Bottom;
                // Any value other than the four sides falls back to Right.
                default:
                    return global::WeifenLuo.WinFormsUI.Docking.DockAlignment.Right;
            }
        }

        #region IPage CreatePage
        private IPage CreatePage()
        {
            // Assigned before ApplySkin because ApplySkin works on m_Page.
            m_Page = new DockPanelPage()
            {
                Name = string.Format("Page{0}", m_PageCounter++)
            };
            ApplySkin();

            m_Page.DockSpace.ActiveContentChanged += ActiveContentChanged;
            // DockPanelSuite tracks the active content through a Windows hook, which it leaves out
            // under Mono; there PreFilterMessage selects the view of a pane the user clicks.
            if (Win32Helper.IsRunningOnMono)
                Application.AddMessageFilter(this);

            // Focus returns to the page whenever a content leaves the dock panel.
            m_Page.DockSpace.ContentRemoved += (sender, eventArgs) =>
            {
                m_Page.Focus();
            };

            return m_Page;
        }
        #endregion

        #region void ActiveContentChanged(Object sender, EventArgs e)
        private void ActiveContentChanged(Object sender, EventArgs e)
        {
            var dockPanel = sender as DockPanel;

            // Events from a hidden panel, or for content that is not a view wrapper, leave the
            // selection on its last view.
            if (dockPanel == null || !dockPanel.Visible || !(dockPanel.ActiveContent is ViewDockContent)) return;

            IViewPart part = ((ViewDockContent)dockPanel.ActiveContent).ViewPart;

            SelectedPart = part;
        }
        #endregion

        #region bool PreFilterMessage(ref Message m)
        /// <summary>
        /// A mouse button pressed over a pane of this page (its caption, tabs or content) selects
        /// the view the pane shows once the press is handled, so a press on a tab selects that
        /// tab's view. The message goes on to its control.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // WM_LBUTTONDOWN, WM_RBUTTONDOWN, WM_MBUTTONDOWN
            if (m.Msg == 0x201 || m.Msg == 0x204 || m.Msg == 0x207)
            {
                // Walks up from the clicked control to the nearest DockPane. A click outside any
                // pane ends with null and is ignored.
                Control control = Control.FromChildHandle(m.HWnd);
                while (control != null && !(control is DockPane))
                    control = control.Parent;
                var pane = control as DockPane;
                // Only panes of this page count. The deferred call runs after the press is
                // processed, so the pane's ActiveContent already names the clicked tab.
                if (pane != null && pane.DockPanel == m_Page.DockSpace)
                    m_Page.BeginInvoke((Action)(() =>
                    {
                        if (pane.ActiveContent is ViewDockContent)
                            SelectedPart = ((ViewDockContent)pane.ActiveContent).ViewPart;
                    }));
            }
            // Returning false lets the message go on to its control.
            return false;
        }
        #endregion

        #region GetViewDockContent
        private ViewDockContent GetViewDockContent(IViewPart view)
        {
            ViewDockContent content;

            // Each view gets its wrapper only once, and later calls return the cached one.
            if (!AvailableContents.TryGetValue(view, out content))
            {
                // The new content starts attached to this page's dock space and reports closing
                // and closed through the handlers below.
                content = new ViewDockContent(view, this, m_IconResourceService, m_KeyBindingService, ToolbarFactory, false)
                {
                    DockPanel = Page.DockSpace
                };
                content.Closing += ContentClosing;
                content.Closed += ContentClosed;
                // Selects the panel's active view when the panel has one; otherwise it selects
                // this content's own view.
                content.Activated += (sender, e) =>
                {
                    if (content.DockPanel != null && content.DockPanel.ActiveContent is ViewDockContent)
                    {
                        SelectedPart = ((ViewDockContent)content.DockPanel.ActiveContent).ViewPart;
                    }
                    else
                    {
                        SelectedPart = content.ViewPart;
                    }
                };

                AvailableContents.Add(view, content);
            }

            return content;
        }
        #endregion

        #region PartClosing
        /// <summary>
        /// Occurs when the part closing.
        /// </summary>
        public event EventHandler<CancelEventArgs> PartClosing;

        /// <summary>
        /// Raises the <see cref="PartClosing"/> event.
        /// </summary>
        private void OnPartClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            PartClosing.InvokeSafe(sender, cancelEventArgs);
        }
        #endregion

        #region ContentClosing
        private void ContentClosing(object sender, CancelEventArgs e)
        {
            // PartClosing is raised with the view, not the dock content, as sender, and the view
            // then handles its unsaved state.
            var dockContent = sender as ViewDockContent;
            if (dockContent == null) return;

            IViewPart view = dockContent.ViewPart;

            OnPartClosing(view, e);

            view.HandleDirtyState();
        }
        #endregion

        #region ContentClosed
        private void ContentClosed(object sender, EventArgs e)
        {
            var dockContent = sender as ViewDockContent;
            if (dockContent == null) return;

            try
            {
                // The placement is recorded before the view is removed, while the dock handler
                // still knows its pane. A failure here, such as the memento finding no pane, is
                // written to the console and closing goes on.
                StorePartPlacement(dockContent);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            Page.Focus();

            IViewPart view = dockContent.ViewPart;

            // The view is closed, removed from the cache and disposed in that order, so a later
            // show builds a new wrapper.
            view.Close();

            AvailableContents.Remove(view);

            view.Dispose();
        }
        #endregion

        #region Utility stuff
        private void DetachDockContents()
        {
            // The contents are copied to an array first because detaching takes each one out of
            // DockSpace.Contents, which would change the collection under the loop.
            var unDockableContents = new IDockContent[Page.DockSpace.Contents.Count];

            Page.DockSpace.Contents.CopyTo(unDockableContents, 0);

            foreach (IDockContent content in unDockableContents)
            {
                content.DockHandler.Hide();
                content.DockHandler.DockPanel = null;
            }
        }

        /// <summary>
        /// The controls are copied before removal for the same reason. The tool strips are
        /// disposed and no longer tracked, so a later ShowToolbar creates new ones.
        /// </summary>
        private void DetachToolbars()
        {
            m_ActiveToolStrips.Clear();
            // Every toolbar container is emptied, not only the top panel where ShowToolbar adds
            // strips.
            foreach (ToolStripPanel panel in Page.ToolbarContainers.Values)
            {
                var copyOfToolStrips = new Control[panel.Controls.Count];

                panel.Controls.CopyTo(copyOfToolStrips, 0);

                foreach (Control toolStrip in copyOfToolStrips)
                {
                    toolStrip.Visible = false;
                    panel.Controls.Remove(toolStrip);

                    toolStrip.Dispose();
                }
            }
        }

        #region public Area GetContainingArea(IWorkbenchPart part)
        public Area GetContainingArea(IWorkbenchPart part)
        {
            // Views are matched by reference. A view whose pane has no Area tag gives null.
            foreach (var content in Page.DockSpace.Contents)
            {
                var viewContent = content as ViewDockContent;
                if (viewContent != null && ReferenceEquals(viewContent.ViewPart, part))
                {
                    return viewContent.DockHandler.Pane.Tag as Area;
                }
            }

            // Toolbars are then searched in every toolbar container. A part found in neither
            // search gives null.
            foreach (ToolStripPanel panel in Page.ToolbarContainers.Values)
            {
                foreach (var toolstrip in panel.Controls)
                {
                    if (toolstrip is DockToolStrip && (toolstrip as DockToolStrip).ToolbarPart == part)
                    {
                        return (toolstrip as DockToolStrip).Area;
                    }
                }
            }
            return null;
        }
        #endregion

        #region private static IEnumerable<DockPane> GetDirectlyNestedPanes(DockPane pane)
        //Use CompDispose as root for the pane browse tree. each pane has a NestedPanes subsection, containing following panes.
        //each panes has a nested docking status, which has a propery PreviousPane. If some panes PreviousPane property ==
        //the current panes, it is a direct child of the current pane
        private static IEnumerable<DockPane> GetDirectlyNestedPanes(DockPane pane)
        {
            // The children of a pane are the panes in its container whose PreviousPane is that
            // pane. Together with the root overload, this lets the search walk a dock window's
            // tree one level at a time.
            var nestedPanesContainer = pane.NestedPanesContainer;
            foreach (var p in nestedPanesContainer.NestedPanes)
            {
                if (p.NestedDockingStatus.PreviousPane == pane) yield return p;
            }
        }

        private static IEnumerable<DockPane> GetDirectlyNestedPanes(INestedPanesContainer container)
        {
            //Use CompDispose as root for the pane browse tree. each pane has a NestedPanes subsection, containing following panes.
            //each panes has a nested docking status, which has a propery PreviousPane. If some panes PreviousPane property ==
            //the current panes, it is a direct child of the current pane
            foreach (var p in container.NestedPanes)
            {
                // Root panes of the container are those with no PreviousPane.
                if (p.NestedDockingStatus.PreviousPane == null) yield return p;
            }
        }
        #endregion

        #region ToolStrip GetToolbarWidget(IToolbarPart toolbarPart)
        private ToolStrip GetToolbarWidget(IToolbarPart toolbarPart)
        {
            // A new strip is built on every call, so ShowToolbar checks for an existing one first.
            return ToolbarFactory.CreateToolStrip(toolbarPart);
        }
        #endregion

        #region void RaiseSelectedPartChanged(IWorkbenchPart selectedPart)
        private void RaiseSelectedPartChanged(IWorkbenchPart selectedPart)
        {
            if (SelectedPartChanged != null)
            {
                // Subscribers receive the newly selected part. Nothing is raised when there are no
                // subscribers.
                SelectedPartChanged(this, new WorkbenchPartEventArgs(selectedPart));
            }
        }

        #region void SetStatus (String message, StatusSeverity Severity)
        private void SetStatus(string message, StatusSeverity severity)
        {
            // The status is built as a failure and then takes the given severity. The placement
            // search passes None for its trace messages.
            Status status = (Ixvivex.Core.Runtime.Status.CreateFailure(message));
            status.Severity = severity;

            m_StatusService.HandleStatus(status);
        }
        #endregion
        #endregion
        #endregion

        #region Other Show methods
        private void ShowView(IViewPart viewPart)
        {
            ViewDockContent content = GetViewDockContent(viewPart);
            // A content that is not hidden is simply shown again where it is.
            if (!content.IsHidden)
            {
                content.Show();

                // For an auto-hide pane, the content is also made the active auto-hide content, so
                // it slides out instead of staying only as a tab on the strip.
                if (content.DockHandler.Pane.DockState == DockState.DockLeftAutoHide
                    || content.DockHandler.Pane.DockState == DockState.DockRightAutoHide
                    || content.DockHandler.Pane.DockState == DockState.DockTopAutoHide
                           || content.DockHandler.Pane.DockState == DockState.DockBottomAutoHide)
                {
                    content.DockHandler.ShowHint = content.Pane.DockState;
                    content.DockHandler.IsHidden = false;
                    Page.DockSpace.ActiveAutoHideContent = content;
                }
            }
            else
            {
                DockPane viewPartSpecificPane;
                // First choice for a hidden view: the placement recorded when its type last
                // closed.
                if (TryGetPaneMatchingPreviousLocation(content, out viewPartSpecificPane))
                {
                    content.Show(viewPartSpecificPane, null);
                    return;
                }

                Area specificArea;
                // Second choice: an area the current perspective assigns to this view type.
                if (CurrentPerspective.ContainesContentType(viewPart.TypeId, out specificArea))
                {
                    Show(viewPart, specificArea);
                    return;
                }

                DockPane availableTargetPane = null;
                DockState availableTargetState = 0;
                //this searches up the hierarchy from more specific to the more general
                foreach (string areaId in viewPart.Layout.PreferredAreas)
                {
                    // Each id overwrites the parsed state, and the loop stops at the first id that
                    // has a matching pane. For example, with ids [Editors, Left] and no pane for
                    // either, Editors fails to parse and Left gives DockLeft, so the view opens
                    // docked left.
                    TryParseDefaultDockState(areaId, out availableTargetState);

                    if (TryFindMatchingPane(areaId, out availableTargetPane))
                    {
                        break;
                    }
                }
                if (availableTargetPane != null)
                {
                    content.Show(availableTargetPane, null);
                }
                else
                {
                    // Without a pane, the state parsed from the last id tried is used, falling
                    // back to Document when that state is 0.
                    content.Show(m_Page.DockSpace,
                                 availableTargetState != 0 ? availableTargetState : DockState.Document);
                }
            }
        }

        #region void ShowToolbar(IToolbarPart toolbarPart)
        private void ShowToolbar(IWorkbenchPart part)
        {
            var toolBar = part as IToolbarPart;

            ToolStrip toolStrip;
            // An existing strip for the part is looked up in the top panel. Otherwise the factory
            // builds a new one, which is added there and tracked.
            if (TryGetExistingToolStrip(toolBar, out toolStrip))
            {
                toolStrip.Show();
            }
            else
            {
                toolStrip = GetToolbarWidget(toolBar);
                Page.TopToolStripPanel.Controls.Add(toolStrip);
                m_ActiveToolStrips[part] = toolStrip;
            }
        }
        #endregion
        #endregion

        #region void StorePartPlacement(ViewDockContent content)
        private void StorePartPlacement(ViewDockContent content)
        {
            var memento = new LayoutPositionMemento(content);

            // The most recent closing of a view type replaces any earlier entry for that type.
            if (!PartPlacementHistory.ContainsKey(content.ViewPart.TypeId))
            {
                PartPlacementHistory.Add(content.ViewPart.TypeId, memento);
                return;
            }

            PartPlacementHistory[content.ViewPart.TypeId] = memento;
        }
        #endregion

        #region bool TryGetPaneMatchingPreviousLocation(ViewDockContent content, out DockPane targetPane)
        private bool TryGetPaneMatchingPreviousLocation(ViewDockContent content, out DockPane targetPane)
        {
            targetPane = null;

            LayoutPositionMemento memento;

            // Without a record for the view type, placement falls through to ShowView's later
            // choices.
            if (!PartPlacementHistory.TryGetValue(content.ViewPart.TypeId, out memento))
            {
                SetStatus(string.Format("Show {0}: No previous layout position found.", content.Name), StatusSeverity.None);
                return false;
            }

            // The recorded auto-hide size is restored before any pane is chosen.
            content.DockHandler.AutoHidePortion = memento.AutoHidePortion;

            // The trace path is the dock state followed by the stack read from the top. A view
            // closed two levels into a left dock window gives something like DockLeft/Left/Bottom.
            string layoutPath = string.Format("{0}", memento.DockState);
            foreach (var alignment in memento.DockPath)
            {
                layoutPath += string.Format("/{0}", alignment);
            }

            SetStatus(string.Format("Show {0} @ {1}", content.Text, layoutPath), StatusSeverity.None);

            SetStatus(string.Format("{0}", layoutPath), StatusSeverity.None);

            // A floating view gets a new float pane at its recorded bounds, provided the content
            // belongs to a panel.
            if (memento.DockState == DockState.Float && content.DockPanel != null)
            {
                targetPane = Page.DockSpace.Theme.Extender.DockPaneFactory.CreateDockPane(content, memento.Bounds, true);
                SetStatus(
                    string.Format("Show {0}: Float currently at default position only.", content.Name),
                    StatusSeverity.None);
                return true;
            }

            // A dock window's tree is searched only when a window with the recorded state exists,
            // starting at its root panes.
            if (HasDockWindowWithState(memento.DockState))
            {
                //Start with the closest descendant of the window area for the proper match. ("reverse order")
                foreach (var pane in GetDirectlyNestedPanes(Page.DockSpace.DockWindows[memento.DockState]))
                {
                    if (TryFindSuitablePaneInLayoutTree(content, pane, memento, out targetPane))
                    {
                        return true;
                    }
                }
            }

            //Dock content has no parent. Create a new pane for each and every new content
            if (content.DockPanel == null) return false;

            targetPane = Page.DockSpace.Theme.Extender.DockPaneFactory.CreateDockPane(content, memento.DockState, false);
            return true;
        }
        #endregion

        #region bool HasDockWindowWithState(DockState dockState)
        private bool HasDockWindowWithState(DockState dockState)
        {
            foreach (var window in Page.DockSpace.DockWindows)
            {
                if (window.DockState == dockState) return true;
            }
            return false;
        }
        #endregion

        #region bool TryFindSuitablePaneInLayoutTree(...)
        private bool TryFindSuitablePaneInLayoutTree(IDockContent content, DockPane pane,
            LayoutPositionMemento layoutMemento, out DockPane suitablePane)
        {
            // Walks one step of the recorded path per tree level. For example, with a stack of [A,
            // B, C] (A on top), a root pane aligned A pops A; its child aligned B pops B; then a
            // grandchild aligned C meets a count of one and is returned as the target.
            suitablePane = null;

            // An empty path matches no pane.
            if (layoutMemento.DockPath.Count == 0) return false;

            // Docking state uses a 'reverse' branching order (the first step down is the last alignment element) so get the next from the tail of the path
            DockAlignment nextBranchDirection = layoutMemento.DockPath.Peek();

            SetStatus(string.Format("Looking for '{0}', current pane is {1}", nextBranchDirection, pane.NestedDockingStatus.Alignment), StatusSeverity.None);

            //The pane currently being visted is not matching the branching path defined by the layout memento
            if (pane.NestedDockingStatus.Alignment != nextBranchDirection)
            {
                SetStatus("Pane does not match.", StatusSeverity.None);
                return false;
            }
            // The last element is never popped here. A count of one marks the end of the path and
            // makes the check below succeed.
            suitablePane = pane;
            if (layoutMemento.DockPath.Count == 1)
            {
                SetStatus("Layout path completed.", StatusSeverity.None);
                return true;
            }

            if (layoutMemento.DockPath.Count > 1)
            {
                // The pop acts on the memento stored in PartPlacementHistory, so the stored path
                // gets shorter as the search goes down.
                layoutMemento.DockPath.Pop();
            }

            //the end of the memento path is not reached. try to find a 'resurrection' point of the former used layout tree.
            foreach (var nestedPane in GetDirectlyNestedPanes(pane))
            {
                if (TryFindSuitablePaneInLayoutTree(content, nestedPane, layoutMemento, out suitablePane))
                {
                    //resurrection!
                    //we're lucky... the layout of the rest (former tree part) of the layout is intact / did not change since the last view showup
                    SetStatus("Found nested match...", StatusSeverity.None);
                    return true;
                }
            }
            //we're unlucky... because the layout path tail is no longer intact. we have to recreate the docking branch

            //take the alignment for the new branch to create from the stack
            nextBranchDirection = layoutMemento.DockPath.Pop();
            SetStatus(string.Format("Former layout tree broken. Recreating branch at {0}", nextBranchDirection), StatusSeverity.None);
            suitablePane = Page.DockSpace.Theme.Extender.DockPaneFactory.CreateDockPane(content, pane, nextBranchDirection,
                                                              layoutMemento.Proportion, false);

            return true;
        }
        #endregion

        private bool TryFindPaneMatchingSpecificArea(IDockContent content, Area area, out DockPane areaPane)
        {
            areaPane = null;

            // A pane counts when its tag is an Area with the same name as the requested area.
            foreach (DockPane p in Page.DockSpace.Panes)
            {
                if (p.Tag is Area && (p.Tag as Area).Name == area.Name)
                {
                    areaPane = p;
                    return true;
                }
            }

            DockState defaultDockState;

            // A default area with one of the known names gets a new pane in the matching dock
            // state when no tagged pane exists.
            if (area is DefaultArea && TryParseDefaultDockState((area as DefaultArea).Name, out defaultDockState))
            {
                areaPane = Page.DockSpace.Theme.Extender.DockPaneFactory.CreateDockPane(content, defaultDockState, false);
                return true;
            }

            return false;
        }

        #region bool TryFindMatchingPane(string areaName, out DockPane pane)
        /// <summary>
        /// Same name search as for a specific area, but a missing pane is never created here.
        /// </summary>
        private bool TryFindMatchingPane(string areaName, out DockPane pane)
        {
            pane = null;

            foreach (DockPane p in m_Page.DockSpace.Panes)
            {
                if (p.Tag is Area && (p.Tag as Area).Name == areaName)
                {
                    pane = p;
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region DockState? TryParseDefaultDockState(String areaName) (CompDispose)
        private static bool TryParseDefaultDockState(string areaName, out DockState defaultDockState)
        {
            // Names are matched exactly and are case-sensitive. Any other name gives Unknown and
            // false.
            switch (areaName)
            {
                case "Top":
                    defaultDockState = DockState.DockTop;
                    return true;
                case "Bottom":
                    defaultDockState = DockState.DockBottom;
                    return true;
                case "Left":
                    defaultDockState = DockState.DockLeft;
                    return true;
                case "Right":
                    defaultDockState = DockState.DockRight;
                    return true;
                case "Center":
                    defaultDockState = DockState.Document;
                    return true;
                default:
                    defaultDockState = DockState.Unknown;
                    return false;
            }
        }
        #endregion

        #region bool TryGetExistingToolStrip(PartLayout toolbarGroup, out ToolStrip toolStrip)
        private bool TryGetExistingToolStrip(IToolbarPart toolbarPart, out ToolStrip toolStrip)
        {
            foreach (Control control in Page.TopToolStripPanel.Controls)
            {
                // Strips are matched by calling Equals on their toolbar part, so only
                // DockToolStrip controls can match.
                if (control is DockToolStrip && ((control as DockToolStrip).ToolbarPart).Equals(toolbarPart))
                {
                    toolStrip = control as ToolStrip;
                    return true;
                }
            }
            toolStrip = null;
            return false;
        }
        #endregion

        #region class LayoutPositionMemento
        /// <summary>
        /// Snapshot of where a dock content sat when it closed. ContentClosed creates it and
        /// TryGetPaneMatchingPreviousLocation replays it.
        /// </summary>
        private sealed class LayoutPositionMemento
        {
            private readonly Stack<DockAlignment> m_DockPath;

            private LayoutPositionMemento()
            {
                m_DockPath = new Stack<DockAlignment>();
            }

            public LayoutPositionMemento(IDockContent content)
                : this()
            {
                DockState = content.DockHandler.DockState;
                AutoHidePortion = content.DockHandler.AutoHidePortion;

                DockPane pane = content.DockHandler.Pane;
                if (pane == null)
                {
                    // Thrown for content without a pane. ContentClosed catches it, so no placement
                    // is stored.
                    throw new InvalidOperationException("Got no pane.");
                }

                // Bounds are recorded only for floating content and otherwise keep their default
                // empty rectangle.
                if (content.DockHandler.FloatPane != null)
                {
                    Bounds = content.DockHandler.FloatPane.Bounds;
                }

                // The proportion is the one of the content's own pane. It is used when a broken
                // branch is rebuilt.
                Proportion = pane.NestedDockingStatus.Proportion;

                // The content's own alignment is pushed first and each ancestor's after it, so the
                // root pane's alignment ends up on top. For panes A to B to C, the stack reads A,
                // B, C from the top, matching the order of the search from the roots down.
                DockPath.Push(pane.NestedDockingStatus.Alignment);
                while (pane.NestedDockingStatus.PreviousPane != null)
                {
                    DockPath.Push(pane.NestedDockingStatus.PreviousPane.NestedDockingStatus.Alignment);
                    pane = pane.NestedDockingStatus.PreviousPane;
                }
            }

            public Stack<DockAlignment> DockPath
            {
                get
                {
                    return m_DockPath;
                }
            }

            public DockState DockState { get; private set; }

            public double Proportion { get; private set; }

            public double AutoHidePortion { get; private set; }

            public Rectangle Bounds { get; private set; }
        }
        #endregion
    }
}
