/*
 * Rebuilds a DockPanelPage from a saved Perspective. ApplyPerspective hides and suspends the page
 * and closes every existing toolbar and dock content. It then recreates toolbars row by row and,
 * from the dock panel area tree, creates one hidden dock content per part type, one DockPane per
 * pane area, and the dock and float windows that hold them. The steps share static state:
 * ContentMap maps part type ids to created contents and PaneMap maps pane areas to created panes,
 * and both are cleared whenever a page is assigned. Order matters: contents must exist before
 * panes look them up, panes before windows are laid out, and dock-window z-order is set only after
 * contents are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Ixvivex.Core.Runtime;
using Ixvivex.UI;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
    /// <summary>
    /// All state is static, so a second ApplyPerspective call replaces the current page and clears
    /// the maps built by the first.
    /// </summary>
    public static class DockPanelPerspectiveHelper
    {
        #region inner types

        /// <summary>
        /// Supplied by the caller to turn a registered view part into the dock content that
        /// SeekAndCreateAllContents attaches to the page's DockSpace.
        /// </summary>
        internal delegate ViewDockContent DockContentCreationDelegate(IViewPart viewPart);

        #endregion

        #region fields

        /// <summary>
        /// Backing field for CurrentPage; reading it through the property makes use before
        /// assignment fail with a clear message.
        /// </summary>
        private static DockPanelPage m_CurrentPage;
        /// <summary>
        /// This field and the next four service fields are written only through properties that
        /// ignore a new value once the field is non-null.
        /// </summary>
        private static IToolbarFactory m_ToolbarFactory;
        private static IPartRegistry m_PartRegistry;
        private static IPageLayoutProvider m_PageLayoutProvider;
        private static IIconResourceService m_IconResourceService;
        private static IKeyBindingService m_KeyBindingService;
        private static Dictionary<string, IDockContent> m_ContentMap;
        private static Dictionary<PaneArea, DockPane> m_PaneMap;

        #endregion

        #region properties

        /// <summary>
        /// Page being rebuilt; every helper reads it, so ApplyPerspective assigns it before calling
        /// any of them.
        /// </summary>
        private static DockPanelPage CurrentPage
        {
            get
            {
                if (m_CurrentPage == null)
                    throw new InvalidOperationException("The current page has to be set!");
                return m_CurrentPage;
            }
            set
            {
                // Clearing here drops the contents and panes of a previously applied page, so
                // ContentMap lookups and PaneMap.Add calls for the new page do not see stale
                // entries.
                ContentMap.Clear();
                PaneMap.Clear();

                m_CurrentPage = value;
            }
        }

        /// <summary>
        /// Replaced on every ApplyPerspective call, unlike the once-only services that follow.
        /// </summary>
        private static DockContentCreationDelegate CreateDockContentForViewPart { get; set; }

        private static IToolbarFactory ToolbarFactory
        {
            get { return m_ToolbarFactory; }
            // The assignment is ignored once a factory is held, so a later ApplyPerspective call
            // with a different factory keeps the first one; a null first value leaves the field
            // open for the next call.
            set { if (m_ToolbarFactory == null) m_ToolbarFactory = value; }
        }

        private static IPartRegistry PartRegistry
        {
            get { return m_PartRegistry; }
            set { if (m_PartRegistry == null) m_PartRegistry = value; }
        }

        private static IPageLayoutProvider PageLayoutProvider
        {
            get { return m_PageLayoutProvider; }
            set { if (m_PageLayoutProvider == null) m_PageLayoutProvider = value; }
        }

        private static IIconResourceService IconResourceService
        {
            get { return m_IconResourceService; }
            set { if (m_IconResourceService == null) m_IconResourceService = value; }
        }

        private static IKeyBindingService KeyBindingService
        {
            get { return m_KeyBindingService; }
            set { if (m_KeyBindingService == null) m_KeyBindingService = value; }
        }

        /// <summary>
        /// Public and overwritten on every ApplyPerspective call; RaisePanesActiveContents reports
        /// unmatched active contents through it.
        /// </summary>
        public static IStatusService StatusService { get; set; }

        /// <summary>
        /// Created lazily; keys are view part type ids, so a part type gets at most one dock
        /// content per page even if several ViewContents name it.
        /// </summary>
        private static Dictionary<string, IDockContent> ContentMap
        {
            get
            {
                if (m_ContentMap == null)
                    m_ContentMap = new Dictionary<string, IDockContent>();
                return m_ContentMap;
            }
        }

        /// <summary>
        /// Created lazily and exposed publicly; keys are the PaneArea layout objects, and each
        /// created pane also carries its PaneArea in Tag.
        /// </summary>
        public static Dictionary<PaneArea, DockPane> PaneMap
        {
            get
            {
                if (m_PaneMap == null)
                    m_PaneMap = new Dictionary<PaneArea, DockPane>();
                return m_PaneMap;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// The services are stored in static properties before any work starts, because the helper
        /// methods read them from there rather than from parameters.
        /// </summary>
        internal static void ApplyPerspective(DockPanelPage dockPanelPage, Perspective perspective, DockContentCreationDelegate createDockContentForViewPart, IToolbarFactory toolbarFactory, IPartRegistry partRegistry, IPageLayoutProvider pageLayoutProvider, IIconResourceService iconResourceService, IKeyBindingService keyBindingService, IStatusService statusService)
        {
            ToolbarFactory = toolbarFactory;
            PartRegistry = partRegistry;
            PageLayoutProvider = pageLayoutProvider;
            IconResourceService = iconResourceService;
            KeyBindingService = keyBindingService;
            StatusService = statusService;
            CreateDockContentForViewPart = createDockContentForViewPart;

            DockPanelPageLayout dockPanelPageLayout = perspective.DockPanelPageLayout;
            DockPanelPageArea pageArea = dockPanelPageLayout.DockPanelPageArea;

            CurrentPage = dockPanelPage;
            CurrentPage.Hide();
            CurrentPage.DockSpace.Hide();
            CurrentPage.SuspendLayout();
            CurrentPage.DockSpace.SuspendLayout();

            // Empties the toolbar panels and closes every docked content, so the perspective is
            // built on an empty page.
            CloseAll();

            // Toolbar Areas >>
            foreach (DockToolstripContainerArea toolbarArea in pageArea.DockToolbarAreas)
            {
                DockStyle dockStyle = toolbarArea.Alignment;
                ToolStripPanel containerPanel = CurrentPage.ToolbarContainers[dockStyle];
                // Rows are collected by their stored index first so they can be joined in index
                // order, whatever order RowAreas lists them in; a duplicate row index makes Add
                // throw.
                Dictionary<int, ICollection<ToolStrip>> rowToolbars = new Dictionary<int, ICollection<ToolStrip>>();
                bool isHorizontal = dockStyle == DockStyle.Top || dockStyle == DockStyle.Bottom;
                foreach (DockToolstripRowArea rowArea in toolbarArea.RowAreas)
                {
                    ICollection<ToolStrip> contents = new List<ToolStrip>();
                    rowToolbars.Add(rowArea.Index, contents);
                    foreach (DockToolbarContent toolbarContent in rowArea.ToolbarContents)
                    {
                        IToolbarPart toolbarPart = partRegistry.Get<IToolbarPart>(toolbarContent.ToolbarTypeId);

                        ToolStrip toolStrip = ToolbarFactory.CreateToolStrip(toolbarPart);
                        // The offset runs along the row: X for top and bottom panels, Y for left
                        // and right ones; the other coordinate is given at Join time.
                        if (isHorizontal) toolStrip.Left = toolbarContent.Offset;
                        else toolStrip.Top = toolbarContent.Offset;
                        contents.Add(toolStrip);
                    }
                }
                int r = 0;
                int rowsAdded = 0;
                // Both offsets advance after each row, but only the cross-axis one is used:
                // yOffset for horizontal panels, xOffset for vertical ones.
                int xOffset = containerPanel.Left;
                int yOffset = containerPanel.Top;
                // Rows are joined from index 0 upward and stop at the first missing index; e.g. a
                // top panel with row 0 (heights 25 and 30) and row 1 joins row 0 at the panel's
                // Top and row 1 at Top + 30.
                while (rowToolbars.ContainsKey(r))
                {
                    foreach (ToolStrip toolbar in rowToolbars[r])
                    {
                        if (isHorizontal)
                        {
                            containerPanel.Join(toolbar, toolbar.Left, yOffset);
                        }
                        else
                        {
                            containerPanel.Join(toolbar, xOffset, toolbar.Top);
                        }
                    }
                    // The row's size is that of its largest toolbar (Mono builds a panel's rows
                    // only once it shows).
                    int processedRowSize;
                    // DefaultIfEmpty makes a row without toolbars count as size 0 instead of
                    // making Max throw.
                    if (isHorizontal) processedRowSize = rowToolbars[r].Select(t => t.Height).DefaultIfEmpty(0).Max();
                    else processedRowSize = rowToolbars[r].Select(t => t.Width).DefaultIfEmpty(0).Max();
                    xOffset += processedRowSize;
                    yOffset += processedRowSize;
                    rowsAdded += 1;
                    r += 1;
                }
                // Reached when row indices do not run contiguously from 0; e.g. with rows 0 and 2
                // the loop stops at r = 1 with one row added out of two.
                if (rowsAdded < rowToolbars.Count) throw new InvalidOperationException();
            }
            // Toolbar Areas <<

            // Content and Panes and DockWindows and FloatWindows >>
            if (dockPanelPageLayout.DockPanelPageArea.DockPanelArea != null)
            {
                // The edge portions are copied onto the DockSpace before any dock window is
                // filled.
                CurrentPage.DockSpace.DockTopPortion = dockPanelPageLayout.DockPanelPageArea.DockPanelArea.DockTopPortion;
                CurrentPage.DockSpace.DockLeftPortion = dockPanelPageLayout.DockPanelPageArea.DockPanelArea.DockLeftPortion;
                CurrentPage.DockSpace.DockBottomPortion = dockPanelPageLayout.DockPanelPageArea.DockPanelArea.DockBottomPortion;
                CurrentPage.DockSpace.DockRightPortion = dockPanelPageLayout.DockPanelPageArea.DockPanelArea.DockRightPortion;

                // All contents are created first because SeekAndCreateAllPanes looks each one up
                // in ContentMap by part type id.
                SeekAndCreateAllContents(dockPanelPageLayout.DockPanelPageArea.DockPanelArea);

                foreach (DockWindowArea dockWindowArea in dockPanelPageLayout.DockPanelPageArea.DockPanelArea.DockWindowAreas)
                {
                    SeekAndCreateAllPanes(dockWindowArea);
                    // The panes for this window must be in PaneMap before the layout step reads
                    // them.
                    ApplyDockWindowLayout(dockWindowArea);
                }

                foreach (FloatWindowArea floatWindowArea in dockPanelPageLayout.DockPanelPageArea.DockPanelArea.FloatWindowAreas)
                {
                    SeekAndCreateAllPanes(floatWindowArea);
                    CreateFloatWindow(floatWindowArea);
                }
            }
            // Content and Panes and DockWindows and FloatWindows <<

            int[] sortedContents;
            // Computes content indices ordered by the z-order index of each content's window; a
            // content with no pane counts as index 0.
            SortContentZOrder(out sortedContents);

            ShowAll();

            // Applies each pane's stored ActiveContentId after all contents have been shown.
            RaisePanesActiveContents();

            // It is important to change z-order after ShowAll()
            if (dockPanelPageLayout.DockPanelPageArea.DockPanelArea != null)
                SetDockWindowZOrder(dockPanelPageLayout.DockPanelPageArea.DockPanelArea);

            CurrentPage.DockSpace.ResumeLayout();
            CurrentPage.ResumeLayout();
            CurrentPage.Show();
            CurrentPage.DockSpace.Show();
        }

        /// <summary>
        /// Skips panes with one or no content or with no ActiveContentId. Otherwise the first
        /// ViewDockContent whose view part TypeId equals the id becomes active, and a missing match
        /// is reported as a warning through StatusService rather than thrown.
        /// </summary>
        private static void RaisePanesActiveContents()
        {
            foreach (var panePair in PaneMap)
            {
                if (!String.IsNullOrEmpty(panePair.Key.ActiveContentId) && panePair.Value.Contents.Count > 1)
                {
                    bool found = false;
                    foreach (IDockContent content in panePair.Value.Contents)
                    {
                        if (content is ViewDockContent &&
                            (content as ViewDockContent).ViewPart.TypeId ==
                            panePair.Key.ActiveContentId)
                        {
                            panePair.Value.ActiveContent = content;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        Status newStatus = Status.CreateFailure(
                            string.Format(
                                "Area '{0}' has its ActiveContentId set to '{1}' but does not contain a matching content.",
                                panePair.Key.Name, panePair.Key.ActiveContentId));
                        newStatus.Severity = StatusSeverity.Warning;
                        StatusService.HandleStatus(newStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Each pass picks the largest ZOrderIndex strictly below the one brought forward last, so
        /// windows are brought to front in descending order and the lowest index ends up frontmost;
        /// e.g. indices 2, 0, 1 bring 2, then 1, then 0 forward.
        /// </summary>
        private static void SetDockWindowZOrder(DockPanelArea dockPanelArea)
        {
            DockWindowArea[] areas = new DockWindowArea[dockPanelArea.DockWindowAreas.Count];
            dockPanelArea.DockWindowAreas.CopyTo(areas, 0);

            int currentIndex = int.MaxValue;

            for (int i = 0; i < areas.Length; i++)
            {
                int dockWindowAreaIndex = -1;
                int selectedIndex = -1;
                for (int j = 0; j < areas.Length; j++)
                {
                    if (areas[j].ZOrderIndex > dockWindowAreaIndex && areas[j].ZOrderIndex < currentIndex)
                    {
                        dockWindowAreaIndex = areas[j].ZOrderIndex;
                        selectedIndex = j;
                    }
                }
                // Stops when no remaining index is lower. With duplicate indices only one of the
                // equal windows is moved, and negative indices are never chosen because the search
                // starts above -1.
                if (selectedIndex < 0)
                    break;
                // Only the area's DockState is used, so the window brought forward is the
                // DockSpace's dock window for that state.
                CurrentPage.DockSpace.DockWindows[areas[selectedIndex].DockState].BringToFront();
                currentIndex = dockWindowAreaIndex;
            }
        }

        /// <summary>
        /// Walks the area tree depth first: nested areas are recursed into, and any child that is
        /// neither an Area nor a ViewContent aborts with an exception.
        /// </summary>
        private static void SeekAndCreateAllContents(Area area)
        {
            foreach (Content content in area.Contents)
            {
                if (content is Area)
                {
                    SeekAndCreateAllContents(content as Area);
                    continue;
                }

                if (content is ViewContent)
                {
                    ViewContent viewContent = content as ViewContent;
                    // The first ViewContent for a part type wins; its AutoHidePortion and IsFloat
                    // are the values applied.
                    if (!ContentMap.ContainsKey(viewContent.PartTypeId))
                    {
                        IViewPart viewPart = PartRegistry.Get<IViewPart>(viewContent.PartTypeId);
                        ViewDockContent vdc = CreateDockContentForViewPart(viewPart);
                        vdc.DockHandler.DockPanel = CurrentPage.DockSpace;
                        vdc.DockHandler.AutoHidePortion = viewContent.AutoHidePortion;
                        // Created hidden; ShowAll shows it later, once panes and windows are in
                        // place.
                        vdc.DockHandler.IsHidden = true;
                        vdc.DockHandler.IsFloat = viewContent.IsFloat;

                        ContentMap.Add(viewContent.PartTypeId, vdc);
                    }
                }
                else
                {
                    throw new InvalidOperationException("Content should be a nested area or a ViewContent!");
                }
            }
        }

        /// <summary>
        /// For each PaneArea child, the first ViewContent creates the DockPane and the rest are
        /// attached to it. Children that are not PaneAreas are skipped, and nested PaneAreas are
        /// handled by recursion with the same window dock state.
        /// </summary>
        private static void SeekAndCreateAllPanes(Area area, DockState dockState)
        {
            foreach (Content content in area.Contents)
            {
                if (content is PaneArea)
                {
                    PaneArea paneArea = content as PaneArea;
                    DockPane targetDockPane = null;
                    foreach (Content paneContent in paneArea.Contents)
                    {
                        if (paneContent is ViewContent)
                        {
                            ViewContent viewContent = paneContent as ViewContent;
                            // Throws if SeekAndCreateAllContents did not create this part type
                            // first.
                            IDockContent dc = ContentMap[viewContent.PartTypeId];
                            if (targetDockPane == null)
                            {
                                DockState realDockState;
                                // An auto-hide pane keeps its own stored state; other panes take
                                // the state of the enclosing dock window, or Float for float
                                // windows.
                                if (paneArea.IsAutoHide) realDockState = paneArea.DockState;
                                else realDockState = dockState;

                                targetDockPane = CurrentPage.DockSpace.Theme.Extender.DockPaneFactory.CreateDockPane(dc, realDockState, false);
                                targetDockPane.Tag = paneArea;
                                // A pane area without any ViewContent gets no entry here, so later
                                // PaneMap lookups for it throw.
                                PaneMap.Add(paneArea, targetDockPane);
                            }
                            else
                            {
                                // Which pane property is set depends on whether the enclosing
                                // window is floating.
                                if (dockState == DockState.Float)
                                    dc.DockHandler.FloatPane = targetDockPane;
                                else
                                    dc.DockHandler.PanelPane = targetDockPane;
                            }
                        }
                    }

                    SeekAndCreateAllPanes(paneArea, dockState);
                }
            }
        }

        private static void SeekAndCreateAllPanes(DockWindowArea dockWindowArea)
        {
            SeekAndCreateAllPanes(dockWindowArea, dockWindowArea.DockState);
        }

        private static void SeekAndCreateAllPanes(FloatWindowArea floatWindowArea)
        {
            SeekAndCreateAllPanes(floatWindowArea, DockState.Float);
        }

        /// <summary>
        /// The window is looked up by the area's DockState when the first pane area is seen. Each
        /// top-level pane area docks next to the window's default previous pane, and
        /// AssignPaneToWindow docks its nested areas relative to it.
        /// </summary>
        private static void ApplyDockWindowLayout(DockWindowArea dockWindowArea)
        {
            DockWindow dockWindow = null;
            foreach (PaneArea paneArea in dockWindowArea.NestedPaneAreas)
            {
                DockPane pane = PaneMap[paneArea];
                if (dockWindow == null)
                    dockWindow = CurrentPage.DockSpace.DockWindows[dockWindowArea.DockState];
                AssignPaneToWindow(dockWindow, paneArea, dockWindow.NestedPanes.GetDefaultPreviousPane(pane));
            }
        }

        /// <summary>
        /// The first pane area's pane seeds a new float window at the stored Bounds; an area with
        /// no pane areas creates no window.
        /// </summary>
        private static void CreateFloatWindow(FloatWindowArea floatWindowArea)
        {
            FloatWindow floatWindow = null;
            foreach (PaneArea paneArea in floatWindowArea.NestedPaneAreas)
            {
                DockPane pane = PaneMap[paneArea];
                if (floatWindow == null)
                {
                    floatWindow = CurrentPage.DockSpace.Theme.Extender.FloatWindowFactory.CreateFloatWindow(CurrentPage.DockSpace, pane, floatWindowArea.Bounds);
                }
                AssignPaneToWindow(floatWindow, paneArea, floatWindow.NestedPanes.GetDefaultPreviousPane(pane));
            }
        }

        /// <summary>
        /// Docks the pane beside previousPane with the stored alignment and proportion, then
        /// recurses so each nested pane area docks against its parent's pane, which rebuilds the
        /// saved split tree.
        /// </summary>
        private static void AssignPaneToWindow(INestedPanesContainer window, PaneArea paneArea, DockPane previousPane)
        {
            DockPane pane = PaneMap[paneArea];
            DockAlignment alignment = paneArea.Alignment;
            double proportion = paneArea.Proportion;
            pane.DockTo(window, previousPane, alignment, proportion);

            foreach (PaneArea nestedPaneArea in paneArea.NestedPaneAreas)
            {
                AssignPaneToWindow(window, nestedPaneArea, pane);
            }
        }

        private static void CloseAll()
        {
            // The panels stay hidden until ShowAll shows them again.
            foreach (ToolStripPanel toolbarTray in CurrentPage.ToolbarContainers.Values)
            {
                toolbarTray.Controls.Clear();
                toolbarTray.Visible = false;
            }

            // The contents are copied to a list first because closing changes DockSpace.Contents
            // while it is being enumerated.
            List<IDockContent> list = new List<IDockContent>(CurrentPage.DockSpace.Contents);
            foreach (IDockContent content in list)
            {
                content.DockHandler.Close();
            }
        }

        /// <summary>
        /// Exchange sort over the indices 0 to count-1: a pair is swapped when the earlier
        /// content's window index is larger, which gives ascending window index; e.g. window
        /// indices 1, 0, 0 give the order 1, 2, 0. The output stays null when ContentMap is empty.
        /// </summary>
        private static void SortContentZOrder(out int[] sortedContents)
        {
            sortedContents = null;
            int count = ContentMap.Values.Count;
            if (count > 0)
            {
                sortedContents = new int[count];
                for (int i = 0; i < count; i++)
                {
                    sortedContents[i] = i;
                }
                for (int j = 0; j < count - 1; j++)
                {
                    for (int k = j + 1; k < count; k++)
                    {
                        DockPane pane = CurrentPage.DockSpace.Contents[sortedContents[j]].DockHandler.Pane;
                        int index1 = pane == null ? 0 : GetWindowZOrderIndex(pane);
                        DockPane pane2 = CurrentPage.DockSpace.Contents[sortedContents[k]].DockHandler.Pane;
                        int index2 = pane2 == null ? 0 : GetWindowZOrderIndex(pane2);
                        if (index1 > index2)
                        {
                            int temp = sortedContents[j];
                            sortedContents[j] = sortedContents[k];
                            sortedContents[k] = temp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the window's position in the DockSpace's DockWindows or FloatWindows collection,
        /// so dock and float indices are compared on one scale; a pane in neither kind of window
        /// throws.
        /// </summary>
        private static int GetWindowZOrderIndex(DockPane pane)
        {
            if (pane.NestedPanesContainer is DockWindow)
            {
                DockWindow dockWindow = pane.NestedPanesContainer as DockWindow;
                return CurrentPage.DockSpace.DockWindows.IndexOf(dockWindow);
            }
            else if (pane.NestedPanesContainer is FloatWindow)
            {
                FloatWindow floatWindow = pane.NestedPanesContainer as FloatWindow;
                return CurrentPage.DockSpace.FloatWindows.IndexOf(floatWindow);
            }
            else
                throw new InvalidOperationException("A DockPane needs to be attached to either a DockWindow or FloatWindow at this point.");
        }

        /// <summary>
        /// Unhides auto-hide, non-floating contents with their pane's state as ShowHint and makes
        /// their pane visible in the matching dock window. Other contents are shown only when their
        /// IsFloat matches their pane's, and the last auto-hide content is shown once more after
        /// the loop.
        /// </summary>
        private static void ShowAll()
        {
            foreach (ToolStripPanel toolbarTray in CurrentPage.ToolbarContainers.Values)
            {
                toolbarTray.Show();
            }

            IDockContent lastShownFloatingContent = null;
            foreach (DockPane pane in CurrentPage.DockSpace.Panes)
            {
                foreach (IDockContent content in pane.Contents)
                {
                    if (pane.IsAutoHide && !content.DockHandler.IsFloat)
                    {
                        content.DockHandler.ShowHint = pane.DockState;
                        content.DockHandler.IsHidden = false;
                        // Cleared so that none of the restored auto-hide contents is left as the
                        // active one.
                        CurrentPage.DockSpace.ActiveAutoHideContent = null;

                        var panes = pane.NestedPanesContainer.VisibleNestedPanes;
                        DockWindow dockWindow = CurrentPage.DockSpace.DockWindows[pane.NestedPanesContainer.DockState];
                        // The pane's position in the dock window for its container's DockState is
                        // used to make that window's entry visible.
                        int index = dockWindow.NestedPanes.IndexOf(pane);
                        dockWindow.NestedPanes[index].Visible = true;
                        lastShownFloatingContent = content;
                        continue;
                    }

                    if (pane.IsFloat == content.DockHandler.IsFloat)
                    {
                        content.DockHandler.Show();
                    }
                }
            }
            if (lastShownFloatingContent != null)
            {
                lastShownFloatingContent.DockHandler.Show();
            }
        }
        #endregion
    }
}
