/*
 * Shows a lazily loaded hierarchy of content objects in a WinForms TreeView hosted on a panel.
 * Root elements become top-level nodes. A node whose content the hierarchy decorator service says
 * has children gets one EmptyNode placeholder, which is swapped for real child nodes when the node
 * expands; because caching is off, the placeholder is put back when the node collapses. Tree
 * selection is passed to a configured selection provider, and clicks raise navigator events. The
 * context menu is refilled from the toolbar factory for the clicked content.
 * Configure(NavigatorConfiguration) builds the tree, so the methods that use m_TreeView rely on it
 * having run first.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Filters;
using Ixvivex.UI.DragDrop;
using Ixvivex.UI.WinForms;
using Ixvivex.UI.WinForms.DragDrop;
using Ixvivex.UI.WinForms.Utilities;
using Ixvivex.UI.Workbench;
using Ixvivex.Core.Runtime.Parameterization;

#endregion

namespace Ixvivex.UI.Navigator.Internal
{
    /// <summary>
    /// Besides being a panel and a navigator, the class is an IKeyFilter, which lets the key filter
    /// service consult it for the Apps key through PreFilterKeyMessage.
    /// </summary>
    internal class DefaultNavigator : Panel, INavigator, IRuntimePart, IIdentifiable<string>, IConfigurable<NavigatorConfiguration>, IConfigurable<ISelectionProvider>, IKeyFilter
    {
        #region Constructors

        /// <summary>
        /// Leaves the readonly service fields and m_ToolTipTimer unset; members that use services
        /// depend on the injecting constructor below.
        /// </summary>
        public DefaultNavigator()
        {
        }

        /// <summary>
        /// Only stores services, registers the key filter and prepares the tooltip timer; the tree
        /// and context menu are built later by Configure through InitializeVisualComponents.
        /// </summary>
        public DefaultNavigator(IHierarchyDecoratorService contentService, IIconResourceService iconResourceService, ILabelDecoratorService labelService, IToolbarFactory toolbarFactory, 
            ILogProvider logProvider, IDragDropService dragDropService, IDragDropController dragDropController, IKeyFilterService keyFilterService)
        {
            m_HierarchyDecoratorService = contentService;
            m_IconResourceService = iconResourceService;
            m_LabelService = labelService;
            m_LogProvider = logProvider;
            m_DragDropService = dragDropService;
            m_DragDropController = dragDropController;
            m_KeyFilterService = keyFilterService;
            m_ToolStripFactory = toolbarFactory;

            // Fixed to false here, so collapsing a node discards its children and every refresh
            // rebuilds them from the hierarchy service.
            m_CacheItems = false;
            
            // Registers for the Apps key with no modifiers using the same condition instance that
            // Dispose later passes to RemoveKeyFilter; PreFilterKeyMessage then answers per
            // message.
            m_KeyFilterService.AddKeyFilter(this, m_ContextMenuCondition);

            // The timer polls every 500 ms once a hover starts; ToolTipTimerOnTick decides whether
            // to show, keep or hide the tooltip.
            m_ToolTipTimer = new Timer { Interval = 500 };
            m_ToolTipTimer.Tick += ToolTipTimerOnTick;
        }

        /// <summary>
        /// Handles the Apps key: the menu is refilled for the selected node's content, or for the
        /// navigator itself when no node is selected, and shown at the mouse cursor.
        /// </summary>
        private void TreeViewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Apps)
            {
                // Old items are disposed before Items is cleared, because DisposeToolStripItems
                // only disposes and does not remove them.
                DisposeToolStripItems();
                m_ContextMenu.Items.Clear();
                object selectedContent = this;
                if (m_TreeView.SelectedNode != null)
                {
                    selectedContent = ((NavigatorNode)m_TreeView.SelectedNode).Content;
                }
                m_ContextMenu.Items.AddRange(m_ToolStripFactory.CreateToolbarItems(selectedContent));

                // Cursor.Position is in screen coordinates; PointToClient turns it into this
                // panel's coordinates, which Show(Control, Point) expects. Setting Handled keeps
                // the tree from processing the key further.
                m_ContextMenu.Show(this, PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y)));
                e.Handled = true;
            }
        }

        #endregion

        #region Root Elements 

        /// <summary>
        /// Live list of root contents, kept in step with the top-level nodes by AddRootElement(s)
        /// and RemoveRootElement; UpdateTree rebuilds the whole top level from it.
        /// </summary>
        public ICollection<object> RootElements
        {
            get { return m_RootElements; }
        }

        /// <summary>
        /// Removes the first top-level node whose raw Content equals the element, then calls
        /// Cleanup on it. An element not listed in RootElements changes nothing and is only logged
        /// at debug level.
        /// </summary>
        private void RemoveRootElement(object element)
        {
            m_TreeView.BeginUpdate();
            if (RootElements.Contains(element))
            {
                foreach (TreeNode node in m_TreeView.Nodes)
                {
                    if (Equals(((NavigatorNode) node).Content, element))
                    {
                        m_TreeView.Nodes.Remove(node);
                        ((NavigatorNode) node).Cleanup();
                        break;
                    }
                }
                RootElements.Remove(element);
            }
            else
            {
                // Checking IsDebugEnabled first avoids formatting the message when debug logging
                // is off.
                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat(CultureInfo.InvariantCulture, "Root element removal failed! A root element matching '{0}' could not be found.", element);
                }
            }
            m_TreeView.EndUpdate();
        }

        #endregion

        #region DescendIntoNode

        /// <summary>
        /// Decides whether a node's content may be searched into. By default it accepts everything.
        /// The breadth-first searches skip a rejected node completely, neither matching it nor
        /// loading its children. FindNodeDepthFirst still matches a rejected node but does not look
        /// below it.
        /// </summary>
        public Func<object, bool> DescendIntoNode
        {
            get { return m_DescendIntoNode; }
            set { m_DescendIntoNode = value; }
        }

        #endregion

        #region NodeClicked Event 

        /// <summary>
        /// The private backing event is exposed only through the explicit INavigator implementation
        /// below, so subscribers attach through the interface.
        /// </summary>
        private event EventHandler<NavigatorNodeClickEventArgs> NodeClicked;

        event EventHandler<NavigatorNodeClickEventArgs> INavigator.NodeClicked
        {
            add { NodeClicked += value; }
            remove { NodeClicked -= value; }
        }

        /// <summary>
        /// Wraps the content in event args and raises it through the virtual OnNodeClicked, so a
        /// subclass can intercept the event in either method.
        /// </summary>
        protected virtual void RaiseNodeClicked(object tag)
        {
            OnNodeClicked(new NavigatorNodeClickEventArgs(tag));
        }

        #endregion

        #region NodeDoubleClicked Event 

        private event EventHandler<NavigatorNodeClickEventArgs> NodeDoubleClicked;

        event EventHandler<NavigatorNodeClickEventArgs> INavigator.NodeDoubleClicked
        {
            add { NodeDoubleClicked += value; }
            remove { NodeDoubleClicked -= value; }
        }

        #endregion

        #region NodeContextClicked Event 

        private event EventHandler<NavigatorNodeClickEventArgs> NodeContextClicked;

        event EventHandler<NavigatorNodeClickEventArgs> INavigator.NodeContextClicked
        {
            add { NodeContextClicked += value; }
            remove { NodeContextClicked -= value; }
        }


        protected virtual void RaiseNodeContextClicked(object tag)
        {
            OnNodeContextClicked(new NavigatorNodeClickEventArgs(tag));
        }

        #endregion

        #region Event handling

        protected virtual void RaiseNodeDoubleClicked(object tag)
        {
            OnNodeDoubleClicked(new NavigatorNodeClickEventArgs(tag));
        }

        /// <summary>
        /// Reports the node's raw Content, not the one-level unwrapped value that GetNodeContent
        /// returns.
        /// </summary>
        private void OnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            RaiseNodeDoubleClicked(((IContentProvider)e.Node).Content);
        }

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the clicked node first, so the selection (and AfterSelect) matches the node
            // the click refers to, for either button.
            m_TreeView.SelectedNode = e.Node;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    RaiseNodeClicked(((IContentProvider)e.Node).Content);
                    break;
                // A right click raises NodeContextClicked before the menu items are replaced. The
                // menu is opened by the tree's own ContextMenuStrip, not here.
                case MouseButtons.Right:
                    RaiseNodeContextClicked(((IContentProvider)e.Node).Content);
                    DisposeToolStripItems();
                    m_ContextMenu.Items.Clear();
                    m_ContextMenu.Items.AddRange(m_ToolStripFactory.CreateToolbarItems(((IContentProvider)e.Node).Content));
                    break;
            }
        }



        /// <summary>
        /// With caching off, the collapsed node's subtree is cleaned up and one EmptyNode is added
        /// back. This keeps the expand glyph and makes the next expansion load fresh children.
        /// Example: three loaded children become one placeholder.
        /// </summary>
        private void OnAfterCollapse(object sender, TreeViewEventArgs e)
        {
            if (!m_CacheItems)
            {
                CleanupNodes(e.Node.Nodes);
                e.Node.Nodes.Add(new EmptyNode(m_LabelService, this, Log.GetLog(typeof(EmptyNode))));
            }
        }

        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // AddChildNodes(node, false) loads children only when the first child is a
            // placeholder, so expanding an already loaded node does not reload it.
            NavigatorNode node = e.Node as NavigatorNode;
            AddChildNodes(node, false);
        }

        /// <summary>
        /// A right click on a node only selects it; OnNodeMouseClick fills the menu. A click on
        /// empty space refills the menu with items for the navigator itself.
        /// </summary>
        private void OnNavigatorMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode node = m_TreeView.GetNodeAt(e.Location);
                if (node != null)
                {
                    m_TreeView.SelectedNode = node;
                }
                else
                {
                    DisposeToolStripItems();
                    m_ContextMenu.Items.Clear();
                    m_ContextMenu.Items.AddRange(m_ToolStripFactory.CreateToolbarItems(this));
                    
                }
            }
        }
        
        /// <summary>
        /// Disposes every item but leaves them in the collection; each caller clears Items right
        /// after.
        /// </summary>
        private void DisposeToolStripItems()
        {
            // Important: we need to dispose the menu items to ensure 
            // that they will release their reference onto this control.
            for (int i=0; i < m_ContextMenu.Items.Count; i++)
            {
                m_ContextMenu.Items[i].Dispose();
            }
        }

        /// <summary>
        /// Selection changes made with the keyboard are handed to m_DelayedSelectNodeTimer instead
        /// of going to the selection provider at once. Mouse and all other actions are forwarded
        /// immediately.
        /// </summary>
        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Action == TreeViewAction.ByKeyboard)
            {
                m_DelayedSelectNodeTimer.AddEvent(SelectNodeInTree);
            }
            else
            {
                SelectNodeInTree();
            }
        }

        private void SelectNodeInTree()
        {
            // The selection is read when this runs, not when the event fired, so a deferred call
            // reports whatever is selected at that moment. No selection means nothing is sent.
            var selectedNode = m_TreeView.SelectedNode;
            if (selectedNode == null)
            {
                return;
            }
            var selectedContent = ((IContentProvider)selectedNode).Content;
            Select(selectedContent);
        }

        /// <summary>
        /// Does nothing unless ProvideSelection is true. A call with no arguments, as made by
        /// ClearSelection, passes an empty array to the provider.
        /// </summary>
        private void Select(params object[] elements)
        {
            if (!ProvideSelection)
            {
                return;
            }

            if (m_SelectionProvider == null)
            {
                throw new InvalidOperationException("SelectionProvider is null.");
            }
            m_SelectionProvider.Select(elements);
        }

        /// <summary>
        /// A null node is ignored. Otherwise the node's children are reloaded with ignoreCache set,
        /// so the current list always comes from the hierarchy service.
        /// </summary>
        private void RefreshNode(NavigatorNode node)
        {
            if (node == null)
            {
                return;
            }
            AddChildNodes(node, true);
        }

        public void RefreshCurrentNode()
        {
            RefreshNode(m_TreeView.SelectedNode as NavigatorNode);
        }

        /// <summary>
        /// Refreshes parent node of the currently selected node.
        /// </summary>
        public void RefreshParentNode()
        {
            // Remembers the selected content, reloads the parent's children, and selects again by
            // content. The reload replaces the node objects, so the old selected instance is no
            // longer in the tree. Nothing happens when there is no selection or the selected node
            // is a root.
            var node = m_TreeView.SelectedNode as NavigatorNode;
            if (node == null)
            {
                return;
            }
            
            var parent = node.Parent as NavigatorNode;
            if (parent == null)
            {
                return;
            }

            var content = node.Content;
            AddChildNodes(parent, true);
            TrySelectNode(content);
        }

        /// <summary>
        /// Returns the unwrapped content of the selected node, or null when nothing is selected.
        /// </summary>
        public object GetSelectedNodeContent()
        {
            if (m_TreeView.SelectedNode == null)
            {
                return null;
            }

            return GetNodeContent(m_TreeView.SelectedNode);
        }

        /// <summary>
        /// Tests each root itself, then searches depth-first below it among loaded nodes only, and
        /// stops at the first root that holds a match. That node's children are reloaded and the
        /// old selection is restored.
        /// </summary>
        public void ReorderChildNodesOfParent(object nodeContent)
        {
            object selectedContent = null;
            var selectedNode = m_TreeView.SelectedNode as NavigatorNode;
            if (selectedNode != null)
            {
                selectedContent = selectedNode.Content;
            }

            foreach (TreeNode rootNode in m_TreeView.Nodes)
            {
                var nodeToReorder =
                    Equals(GetNodeContent(rootNode), nodeContent)
                        ? (NavigatorNode)rootNode
                        : FindNodeDepthFirst(rootNode, content => Equals(content, nodeContent));

                if (nodeToReorder != null)
                {
                    ReorderChildNodes(nodeToReorder, selectedContent);
                    break;
                }
            }
        }

        /// <summary>
        /// The target node is found breadth-first, which loads children along the way; if no node
        /// matches, ReorderChildNodes returns without changes.
        /// </summary>
        public void ReorderChildNodes(object nodeContent)
        {
            object selectedContent = null;
            var selectedNode = m_TreeView.SelectedNode as NavigatorNode;
            if (selectedNode != null)
            {
                selectedContent = selectedNode.Content;
            }

            var parent = FindTreeNodeWithContentBreadthFirst(m_TreeView.Nodes, nodeContent);

            ReorderChildNodes(parent, selectedContent);
        }

        /// <summary>
        /// Reload and reselection happen inside one BeginUpdate/EndUpdate pair. Reloading replaces
        /// the child node objects, so the previous selection is found again by content over the
        /// whole tree.
        /// </summary>
        private void ReorderChildNodes(NavigatorNode parent, object selectedNodeContent)
        {
            if (parent == null)
            {
                return;
            }

            m_TreeView.BeginUpdate();
            AddChildNodes(parent, true);
            if (selectedNodeContent != null)
            {
                var newSelectedNode = FindTreeNodeWithContentBreadthFirst(m_TreeView.Nodes, selectedNodeContent);
                if (newSelectedNode != null)
                {
                    m_TreeView.SelectedNode = newSelectedNode;
                }
            }
            m_TreeView.EndUpdate();
        }

        /// <summary>
        /// Walks contentPath from the top level down. Each element is looked for among the children
        /// of the node reached so far, falling back to a breadth-first search below that level. The
        /// walk stops at the first element not found, and the deepest node reached becomes
        /// selected. Example: for [A, B, C] where C is missing, A and B are expanded and B is
        /// selected. An empty path leaves the selection alone.
        /// </summary>
        public void ExpandPath(object[] contentPath)
        {
            // The finally block always calls EndUpdate, even if an expansion throws, so the tree
            // is not left frozen.
            m_TreeView.BeginUpdate();
            try
            {
                TreeNode selectedNode = null;
                TreeNodeCollection nodes = Nodes;
                for (int i = 0; i < contentPath.Length; i++)
                {
                    TreeNode node = FindContentInNodeCollection(nodes, contentPath[i]);
                    if (node == null)
                    {
                        node = FindTreeNodeWithContentBreadthFirst(nodes, contentPath[i]);
                    }
                    if (node == null)
                    {
                        break;
                    }

                    // Expand fires OnBeforeExpand, which swaps the placeholder for real children,
                    // so node.Nodes holds loaded nodes for the next step.
                    node.Expand();

                    nodes = node.Nodes;
                    selectedNode = node;
                }

                if (selectedNode != null)
                {
                    m_TreeView.SelectedNode = selectedNode;
                }
            }
            finally
            {
                m_TreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Given a TreeNodeCollection, finds the TreeNode whose NavigatorNodeData 
        /// is equals to the content argument passed in.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        private static TreeNode FindContentInNodeCollection(TreeNodeCollection nodes, object content)
        {
            // Matches one level only, on unwrapped content, and returns the first equal node or
            // null.
            foreach (TreeNode node in nodes)
            {
                if (Equals(GetNodeContent(node), content))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects contents from the selected node up to its root, then reverses them, so index 0
        /// is the root content and the last entry is the selection. When nothing is selected the
        /// array is empty. The result has the shape ExpandPath takes.
        /// </summary>
        public object[] GetSelectedNodeContentPath()
        {
            List<object> path = new List<object>();
            TreeNode node = m_TreeView.SelectedNode;
            if (node != null)
            {
                path.Add(GetNodeContent(node));
                while (node.Parent != null)
                {
                    node = node.Parent;
                    path.Add(GetNodeContent(node));
                }
                path.Reverse();
            }
            return path.ToArray();
        }

        /// <summary>
        /// Uses object.Equals and honours DescendIntoNode.
        /// </summary>
        public bool TrySelectNode(object content)
        {
            return TrySelectNode(content, false, (n1, n2) => Equals(n1, n2));
        }

        /// <summary>
        /// Null content returns false without searching. A found node is selected, and then
        /// ExpandPath re-walks its own path, expanding every ancestor and the node itself. Layout
        /// of this panel is suspended meanwhile.
        /// </summary>
        public bool TrySelectNode(object content, bool ignoreDescentIntoNodes, Func<object, object, bool> compareNodes)
        {
            if (content == null)
            {
                return false;
            }

            bool result = false;
            this.SuspendLayout();
            var foundNode = FindTreeNodeWithContentBreadthFirst(m_TreeView.Nodes, content, ignoreDescentIntoNodes, compareNodes);
            if (foundNode != null)
            {
                m_TreeView.SelectedNode = foundNode;
                ExpandPath(GetSelectedNodeContentPath());
                result = true;
            }
            this.ResumeLayout();

            return result;
        }

        private NavigatorNode FindTreeNodeWithContentBreadthFirst(TreeNodeCollection collection, object content)
        {
            return FindTreeNodeWithContentBreadthFirst(collection, content, false, (n1, n2) => Equals(n1, n2));
        }

        /// <summary>
        /// Searches level by level, queueing the children of each visited node. Every non-matching
        /// node that passes DescendIntoNode has its children reloaded through the one-argument
        /// AddChildNodes. That call always clears and queries the service again, so one search can
        /// rebuild large parts of the tree. Returns the first match in level order, or null.
        /// </summary>
        private NavigatorNode FindTreeNodeWithContentBreadthFirst(TreeNodeCollection collection, object content, bool ignoreDescentIntoNodes, Func<object, object, bool> compareNodes)
        {
            Queue<TreeNodeCollection> queue = new Queue<TreeNodeCollection>();
            queue.Enqueue(collection);
            while (queue.Count > 0)
            {
                TreeNodeCollection nodes = queue.Dequeue();

                foreach (TreeNode node in nodes)
                {
                    var nodeContent = GetNodeContent(node);
                    // With ignoreDescentIntoNodes false, a node rejected by DescendIntoNode is
                    // neither compared nor loaded, so nothing beneath it can be found.
                    if(!ignoreDescentIntoNodes && !DescendIntoNode(nodeContent))
                    {
                        continue;
                    }
                    if (compareNodes(nodeContent, content))
                    {
                        return (NavigatorNode)node;
                    }

                    AddChildNodes((NavigatorNode)node);
                    if (node.Nodes.Count > 0)
                    {
                        queue.Enqueue(node.Nodes);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unwraps one level: when a node's Content is itself an IContentProvider, its inner
        /// Content is returned, so searches and comparisons work on the underlying object.
        /// </summary>
        [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
        private static object GetNodeContent(TreeNode currentNode)
        {
            var nodeContent = ((NavigatorNode) currentNode).Content;
            return (nodeContent is IContentProvider) ? ((IContentProvider) nodeContent).Content : nodeContent;
        }

        /// <summary>
        /// Tests root's descendants depth-first, not root itself, and only among nodes already in
        /// the tree; nothing is loaded. A node is tested before DescendIntoNode is asked, so a
        /// rejected node can match while its subtree is skipped.
        /// </summary>
        private NavigatorNode FindNodeDepthFirst(TreeNode root, Predicate<object> matchContent)
        {
            foreach (TreeNode node in root.Nodes)
            {
                var content = GetNodeContent(node);
                if (matchContent(content))
                {
                    return (NavigatorNode)node;
                }

                if (DescendIntoNode(content))
                {
                    var result = FindNodeDepthFirst(node, matchContent);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Event raising 

        /// <summary>
        /// The null check avoids invoking an event with no subscribers.
        /// </summary>
        protected virtual void OnNodeClicked(NavigatorNodeClickEventArgs e)
        {
            if (NodeClicked != null)
            {
                NodeClicked(this, e);
            }
        }

        protected virtual void OnNodeDoubleClicked(NavigatorNodeClickEventArgs e)
        {
            if (NodeDoubleClicked != null)
            {
                NodeDoubleClicked(this, e);
            }
        }

        protected virtual void OnNodeContextClicked(NavigatorNodeClickEventArgs e)
        {
            if (NodeContextClicked != null)
            {
                NodeContextClicked(this, e);
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Called from Configure once configuration values are stored. It fills the panel with the
        /// tree, creates the tree control right away, and ties the delayed selection handler to
        /// this panel.
        /// </summary>
        protected virtual void InitializeVisualComponents()
        {
            Dock = DockStyle.Fill;

            m_TreeView = BuildEmptyTree();
            Controls.Add(m_TreeView);
            m_TreeView.CreateControl();

            m_DelayedSelectNodeTimer = new DelayedControlEventHandler(this);
        }

        /// <summary>
        /// When focus returns, the current selection is sent to the selection provider again,
        /// provided there are nodes and the selected node has content.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (Nodes.Count > 0)
            {
                var navNode = TreeView.SelectedNode as NavigatorNode;
                if (navNode != null && navNode.Content != null)
                {
                    Select(navNode.Content);
                }
            }

            base.OnGotFocus(e);
        }

        /// <summary>
        /// Reads m_Config.Name, m_NoImages, m_NoNodeToolTips and the toolbar factory, so it depends
        /// on Configure having set them. HideSelection false keeps the selected node highlighted
        /// after the tree loses focus.
        /// </summary>
        private TreeView BuildEmptyTree()
        {
            var tree =
                new TreeView
                    {
                        Name = m_Config.Name,
                        HideSelection = false,
                    };

            // The image list always exists, so EnsureIconIsInImageList can add keys, but it is
            // attached to the tree only when images are enabled. Icons are added on demand.
            m_Icons =
                new ImageList
                {
                    ColorDepth = ColorDepth.Depth32Bit,
                    ImageSize = new Size(16, 16),
                    TransparentColor = Color.Transparent
                };

            tree.Dock = DockStyle.Fill;

            //If node tool tips are enabled, they override the custom tool tips.

            tree.ShowNodeToolTips = false;
            if(!m_NoImages)
            {
                tree.ImageList = m_Icons;
            }
            // The menu is built before it is attached and before the handlers that refill its
            // items are hooked up.
            BuildContextMenu();
            tree.ContextMenuStrip = m_ContextMenu;
            tree.KeyDown += TreeViewKeyDown;
            tree.BeforeExpand += OnBeforeExpand;
            tree.AfterCollapse += OnAfterCollapse;
            tree.NodeMouseClick += OnNodeMouseClick;
            tree.NodeMouseDoubleClick += OnNodeMouseDoubleClick;
            tree.MouseClick += OnNavigatorMouseClick;

            //Drag and drop support 
            tree.AllowDrop = true;
            tree.Scrollable = true;
            tree.AfterSelect += OnAfterSelect;
            tree.ItemDrag += TreeViewItemDrag;
            tree.DragDrop += TreeViewDragDrop;
            tree.DragEnter += TreeViewDragEnter;
            tree.DragOver += TreeViewDragOver;
            // The hover handler is attached only when node tooltips are enabled, so otherwise the
            // timer is never started by hovering.
            if (!m_NoNodeToolTips)
            {
                tree.NodeMouseHover += TreeViewOnNodeMouseHover;
            }
    
            


            return tree;
        }

        /// <summary>
        /// Each hover hides any shown tooltip, records the hovered node and restarts the 500 ms
        /// countdown; the tooltip is shown by the timer tick, not here.
        /// </summary>
        private void TreeViewOnNodeMouseHover(object sender, TreeNodeMouseHoverEventArgs treeNodeMouseHoverEventArgs)
        {
            m_ToolTipTimer.Stop();
            m_ToolTip.Hide(this);
            m_HoveredNode = treeNodeMouseHoverEventArgs.Node;
            m_ToolTipTimer.Start();
        }

        // ReSharper disable once UnusedParameter.Local
        private void ToolTipTimerOnTick(object sender, EventArgs eventArgs)
        {
            // Stopping first prevents ticks piling up. The timer is started again only while the
            // pointer stays on the hovered node, so it keeps polling every 500 ms until the
            // pointer leaves. Then the tooltip is hidden and the last-shown node is forgotten.
            m_ToolTipTimer.Stop();

            // Ticks may still arrive while the panel or tree is being disposed; the tooltip work
            // is skipped then.
            if (Disposing || TreeView.Disposing || IsDisposed || TreeView.IsDisposed)
                return;

            var mousePosition = TreeView.PointToClient(MousePosition);

            if (m_HoveredNode != null)
            {
                if (m_HoveredNode.Bounds.Contains(mousePosition))
                {
                    // When the tooltip for this node is already showing, polling continues without
                    // showing it again.
                    if (m_LastToolTipNode == m_HoveredNode)
                    {
                        m_ToolTipTimer.Start();
                        return;
                    }

                    // Position: the node's top-left is offset by the tree's location in the panel,
                    // X is replaced by the mouse X, and Y moves down two node heights. Example:
                    // node at (20, 40), height 18, tree at (0, 0), mouse X 55 gives (55, 76).
                    var p = m_HoveredNode.Bounds.Location;

                    p.Offset(TreeView.Location);
                    p.X = mousePosition.X;
                    p.Y = p.Y + m_HoveredNode.Bounds.Height*2;
                    m_ToolTip.Show(m_HoveredNode.ToolTipText, this, p);
                    m_LastToolTipNode = m_HoveredNode;

                    m_ToolTipTimer.Start();
                    return;
                }
            }
            m_LastToolTipNode = null;
            m_ToolTip.Hide(this);
        }

        /// <summary>
        /// Can run more than once. The Closed handler is taken off any previous menu before it is
        /// replaced, so only the current menu calls ContextMenuClosed.
        /// </summary>
        private void BuildContextMenu()
        {
            if (m_ContextMenu != null)
            {
                m_ContextMenu.Closed -= ContextMenuClosed;
            }
            m_ContextMenu = m_ToolStripFactory.CreateToolbar<ContextMenuStrip>(this, ToolbarType.ContextMenu);
            m_ContextMenu.Closed += ContextMenuClosed;
        }

        private void ContextMenuClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Items are cleared when the menu closes, so the next opening starts from an empty
            // menu; the removed items are disposed once the current message (including any item
            // click) has been handled.
            var closedItems = m_ContextMenu.Items.Cast<ToolStripItem>().ToArray();
            m_ContextMenu.Items.Clear();
            BeginInvoke((MethodInvoker)(() => { foreach (var item in closedItems) item.Dispose(); }));
        }

        /// <summary>
        /// Cleans up every node recursively, then recreates one collapsed node per root element, so
        /// all expansion state is lost. It is not wrapped in BeginUpdate itself.
        /// </summary>
        protected virtual void UpdateTree()
        {
            CleanupNodes(m_TreeView.Nodes);
            foreach (object element in RootElements)
            {
                m_TreeView.Nodes.Add(CreateNode(element, element));
            }
        }

        /// <summary>
        /// Root elements are passed as their own parent. Each new node is probed at once, so it
        /// gets a placeholder when it has children.
        /// </summary>
        protected virtual TreeNode CreateNode(object element, object parent)
        {
            NavigatorNode node = new NavigatorNode(element, parent, m_LabelService, this, Log.GetLog(typeof(NavigatorNode)));
            ProbeForChildren(node);
            return node;
        }

        /// <summary>
        /// Only a placeholder is added, so leaves show no expand glyph and the real child list is
        /// fetched on expansion. Uses the lazily created HierarchyDecoratorSet, so a missing set
        /// becomes an empty one.
        /// </summary>
        protected virtual void ProbeForChildren(NavigatorNode node)
        {
            if (m_HierarchyDecoratorService.HasChildren(node.Content, HierarchyDecoratorSet))
            {
                node.Nodes.Add(new EmptyNode(m_LabelService, this, Log.GetLog(typeof(EmptyNode))));
            }
        }

        /// <summary>
        /// With ignoreCache and caching off, current children are cleaned up and the node is probed
        /// again. The placeholder check below then loads real children, so a refresh ends with
        /// fresh children or none. Example: two loaded children, and the service now reports three:
        /// cleanup, then a placeholder, then three nodes. Without ignoreCache, children load only
        /// if a placeholder is first.
        /// </summary>
        private void AddChildNodes(NavigatorNode node, bool ignoreCache)
        {
            if (!m_CacheItems && ignoreCache)
            {
                CleanupNodes(node.Nodes);
                ProbeForChildren(node);
            }

            // if collection contains spurious node added in 
            if (node.Nodes.Count > 0 && node.Nodes[0] is EmptyNode)
            {
                AddChildNodes(node);
            }
        }

        /// <summary>
        /// Always reloads: it removes existing children and adds one node per child the service
        /// returns, each probed for its own children. The field m_HierarchyDecoratorSet is passed
        /// directly here.
        /// </summary>
        protected virtual void AddChildNodes(NavigatorNode node)
        {
            CleanupNodes(node.Nodes);
            var children = m_HierarchyDecoratorService.GetChildren(node.Content, m_HierarchyDecoratorSet);

            foreach (var child in children)
            {
                node.Nodes.Add(CreateNode(child, node.Content));
            }
        }

        /// <summary>
        /// Cleans up depth-first, with descendants before their node, then clears the collection.
        /// Every node is cast to NavigatorNode.
        /// </summary>
        protected static void CleanupNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                CleanupNodes(node.Nodes);
                ((NavigatorNode)node).Cleanup();
            }
            nodes.Clear();
        }

        /// <summary>
        /// Public entry to the always-reloading AddChildNodes.
        /// </summary>
        public void UpdateNodeChildren(NavigatorNode node)
        {
            AddChildNodes(node);
        }

        /// <summary>
        /// Each key is added once. A key the icon service cannot resolve gets a blank 16x16 bitmap,
        /// so the key exists and is not looked up again.
        /// </summary>
        private void EnsureIconIsInImageList(string iconId)
        {
            if (m_Icons.Images.ContainsKey(iconId))
            {
                return;
            }

            Bitmap icon;
            if (!m_IconResourceService.TryGetBitmap(iconId, out icon))
            {
                icon = new Bitmap(16, 16);
            }
            m_Icons.Images.Add(iconId, icon);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The logger is created on first use for the runtime type, so subclasses log under their
        /// own type.
        /// </summary>
        protected ILog Log
        {
            get { return m_Log ?? (m_Log = LogProvider.GetLogger(GetType())); }
        }

        protected TreeNodeCollection Nodes
        {
            get { return m_TreeView.Nodes; }
        }

        /// <summary>
        /// Falls back to a new empty DecoratorSet when none was configured, and keeps it.
        /// </summary>
        protected DecoratorSet HierarchyDecoratorSet
        {
            get { return m_HierarchyDecoratorSet ?? (m_HierarchyDecoratorSet = new DecoratorSet()); }
        }

        protected TreeView TreeView
        {
            get { return m_TreeView; }
        }

        protected IHierarchyDecoratorService HierarchyDecoratorService
        {
            get { return m_HierarchyDecoratorService; }
        }

        protected ILabelDecoratorService LabelDecoratorService
        {
            get { return m_LabelService; }
        }

        protected ILogProvider LogProvider
        {
            get { return m_LogProvider; }
        }

        protected ILabelDecoratorService LabelService
        {
            get { return m_LabelService; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// All nodes are added inside one BeginUpdate/EndUpdate. The first top-level node is then
        /// selected, which can fire AfterSelect and so reach the selection provider.
        /// </summary>
        public void AddRootElements(IEnumerable elements)
        {
            m_TreeView.BeginUpdate();

            foreach (object elem in elements)
            {
                TreeNode node = CreateNode(elem, elem);
                m_TreeView.Nodes.Add(node);
                RootElements.Add(elem);
            }

            SetSelectedNode();
            m_TreeView.EndUpdate();
        }

        /// <summary>
        /// Same as AddRootElements for a single element; the node is created before the update
        /// starts.
        /// </summary>
        public void AddRootElement(object element)
        {
            TreeNode node = CreateNode(element, element);
            m_TreeView.BeginUpdate();
            m_TreeView.Nodes.Add(node);
            RootElements.Add(element);

            SetSelectedNode();

            m_TreeView.EndUpdate();
        }

        /// <summary>
        /// Always moves the selection to the first top-level node, even if another node was
        /// selected.
        /// </summary>
        private void SetSelectedNode()
        {
            if (m_TreeView.Nodes.Count > 0)
            {
                m_TreeView.SelectedNode = m_TreeView.Nodes[0];
            }
        }

        /// <summary>
        /// Takes a single element despite the plural name.
        /// </summary>
        public void RemoveRootElements(object element)
        {
            RemoveRootElement(element);
        }

        /// <summary>
        /// Each element is removed separately, each inside its own BeginUpdate/EndUpdate.
        /// </summary>
        public void RemoveRootElements(IEnumerable elements)
        {
            foreach (object element in elements)
            {
                RemoveRootElement(element);
            }
        }

        public virtual void Clear()
        {
            ClearCore(true);
        }

        /// <summary>
        /// Resets the drag and tooltip bookkeeping, so no reference to a removed TreeNode survives.
        /// With clearSelection, an empty selection is sent to the provider. Dispose passes false.
        /// </summary>
        private void ClearCore(bool clearSelection)
        {
            m_TreeView.BeginUpdate();
            CleanupNodes(m_TreeView.Nodes);
            RootElements.Clear();
            m_LastDragDestination = null;
            m_LastToolTipNode = null;
            m_HoveredNode = null;
            m_DraggedObject = null;

            m_TreeView.EndUpdate();
            if (clearSelection)
            {
                ClearSelection();
            }
        }

        private void ClearSelection()
        {
            Select();
        }

        /// <summary>
        /// The selected content is saved before UpdateTree throws every node away, and a pending
        /// dragged object takes its place. The search then sets SelectedNode, which becomes null
        /// when no node matches.
        /// </summary>
        void INavigator.Refresh()
        {
            object currentSelection = GetSelectedNodeContent();
            UpdateTree();
            if (m_DraggedObject != null)
            {
                currentSelection = m_DraggedObject;
            }
            if (currentSelection != null)
            {
                NavigatorNode node = FindTreeNodeWithContentInHierarchySet(m_TreeView.Nodes, currentSelection);
                m_TreeView.SelectedNode = node;
            }
        }

        /// <summary>
        /// Like the breadth-first search, but it always uses Equals and always honours
        /// DescendIntoNode. It only loads and queues nodes that already have child nodes, such as a
        /// placeholder or loaded children.
        /// </summary>
        private NavigatorNode FindTreeNodeWithContentInHierarchySet(TreeNodeCollection collection, object content)
        {
            Queue<TreeNodeCollection> queue = new Queue<TreeNodeCollection>();
            queue.Enqueue(collection);
            while (queue.Count > 0)
            {
                TreeNodeCollection nodes = queue.Dequeue();

                foreach (TreeNode node in nodes)
                {
                    object nodeContent = GetNodeContent(node);
                    if (!DescendIntoNode(nodeContent))
                    {
                        continue;
                    }

                    if (Equals(nodeContent, content))
                    {
                        return (NavigatorNode)node;
                    }
                    if (node.Nodes.Count > 0)
                    {
                        AddChildNodes(node as NavigatorNode);
                        queue.Enqueue(node.Nodes);
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// After expanding, the view scrolls back so the first top-level node is at the top.
        /// </summary>
        public void ExpandAllNodes()
        {
            m_TreeView.ExpandAll();
            if (m_TreeView.Nodes.Count > 0)
            {
                m_TreeView.TopNode = m_TreeView.Nodes[0];
            }
        }

        public void ExpandCurrentNode()
        {
            if (m_TreeView.SelectedNode != null)
            {
                m_TreeView.SelectedNode.Expand();
            }
        }

        /// <summary>
        /// Depth 1 expands only the selected node, depth 2 also its children, and so on; depth
        /// below 1 does nothing.
        /// </summary>
        public void ExpandCurrentNode(int depth)
        {
            if (m_TreeView.SelectedNode != null)
            {
                ExpandToDepth(new[] { m_TreeView.SelectedNode }, depth);
            }
        }

        private static void ExpandToDepth(IEnumerable<TreeNode> nodes, int depth)
        {
            if (depth < 1)
            {
                return;
            }
            foreach (TreeNode node in nodes)
            {
                // Expand fires OnBeforeExpand, which loads real children, so the count read after
                // it sees loaded nodes, not the placeholder. The children are copied into an array
                // before recursing.
                node.Expand();
                if (node.Nodes.Count > 0)
                {
                    TreeNode[] subnodes = new TreeNode[node.Nodes.Count];
                    node.Nodes.CopyTo(subnodes, 0);
                    ExpandToDepth(subnodes, depth - 1);
                }
            }
        }

        public void CollapseAllNodes()
        {
            m_TreeView.CollapseAll();
        }

        public void CollapseCurrentNode()
        {
            if (m_TreeView.SelectedNode != null)
            {
                m_TreeView.SelectedNode.Collapse();
            }
        }

        #endregion

        #region IConfigurable members

        /// <summary>
        /// True only when configuration enabled it and a provider was supplied, so the two
        /// Configure calls can come in either order.
        /// </summary>
        public bool ProvideSelection
        {
            get
            {
                if (!m_ProvideSelection || (m_SelectionProvider == null))
                {
                    return false;
                }
                return true;
            }
            set { m_ProvideSelection = value; }
        }

        /// <summary>
        /// Read from the configuration, so it needs Configure to have run.
        /// </summary>
        public string Id
        {
            get { return m_Config.Id; }
        }

        /// <summary>
        /// Write-once: a second call throws WriteOnceViolatedException. All values are copied
        /// before InitializeVisualComponents, because building the tree reads m_Config, m_NoImages
        /// and m_NoNodeToolTips.
        /// </summary>
        public void Configure(NavigatorConfiguration cfg)
        {
            if (cfg == null)
            {
                throw new ArgumentNullException("cfg");
            }
            if (m_Config == null)
            {
                m_Config = cfg;

                //we need to set this configuration here because it might have an impact we are building the tree.
                m_HierarchyDecoratorSet = cfg.HierarchyDecoratorSet;

                ProvideSelection = cfg.RegisterSelectionProvider;

                m_NoImages = cfg.NoImages;
                m_NoNodeToolTips = cfg.NoNodeToolTips;


                InitializeVisualComponents();
            }
            else
            {
                throw new WriteOnceViolatedException("m_Config");
            }
        }

        /// <summary>
        /// Write-once as well; a second provider throws instead of replacing the first.
        /// </summary>
        public void Configure(ISelectionProvider cfg)
        {
            if (cfg == null)
            {
                throw new ArgumentNullException("cfg");
            }
            if (m_SelectionProvider == null)
            {
                m_SelectionProvider = cfg;
            }
            else
            {
                throw new WriteOnceViolatedException("m_SelectionProvider");
            }
        }

        #endregion

        #region Internal use

        /// <summary>
        /// Registers the selected-image key only when it differs from ImageKey; an equal key is
        /// left to NotifyNodeImageKeyChanged.
        /// </summary>
        internal void NotifyNodeSelectedImageKeyChanged(NavigatorNode node)
        {
            if (node.SelectedImageKey != node.ImageKey)
            {
                EnsureIconIsInImageList(node.SelectedImageKey);
            }
        }

        internal void NotifyNodeImageKeyChanged(NavigatorNode node)
        {
            EnsureIconIsInImageList(node.ImageKey);
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Clears nodes and bookkeeping without sending a selection, detaches the key handler, and
        /// unregisters the key filter with the same condition instance used at registration.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearCore(false);
                m_TreeView.KeyDown -= TreeViewKeyDown;

                m_KeyFilterService.RemoveKeyFilter(this, m_ContextMenuCondition);
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Members

        // services
        private readonly IHierarchyDecoratorService m_HierarchyDecoratorService;
        private readonly IIconResourceService m_IconResourceService;
        private readonly ILabelDecoratorService m_LabelService;
        private readonly ILogProvider m_LogProvider;
        private readonly IDragDropService m_DragDropService;
        private readonly IDragDropController m_DragDropController;
        private readonly IKeyFilterService m_KeyFilterService;
        private readonly IToolbarFactory m_ToolStripFactory;

        private DecoratorSet m_HierarchyDecoratorSet; // this one is first so it gets initialised 
        private TreeView m_TreeView;

        private readonly List<object> m_RootElements = new List<object>();
        private ContextMenuStrip m_ContextMenu;

        /// <summary>
        /// Apps with no modifiers. The single instance is shared by AddKeyFilter and
        /// RemoveKeyFilter.
        /// </summary>
        private readonly IKeyFilterCondition m_ContextMenuCondition = new KeyFilterCondition((int)Keys.Apps, (int)Keys.None) ;

        //this flag sets whether children are cached in the navigator
        private readonly bool m_CacheItems;
        private ImageList m_Icons;
        /// <summary>
        /// The default accepts every content, so all nodes can be searched into.
        /// </summary>
        private Func<object, bool> m_DescendIntoNode = n => true;
        private bool m_ProvideSelection;
        private DelayedControlEventHandler m_DelayedSelectNodeTimer;
        private bool m_NoImages;
        private bool m_NoNodeToolTips;

        private readonly ToolTip m_ToolTip = new ToolTip();
        private readonly Timer m_ToolTipTimer;
        private TreeNode m_HoveredNode;
        private TreeNode m_LastToolTipNode;

        private ILog m_Log;

        #endregion


        private NavigatorConfiguration m_Config;
        private ISelectionProvider m_SelectionProvider;
        /// <summary>
        /// Unwrapped content of the node being dragged. It is set on ItemDrag, used by Refresh and
        /// the drop to reselect, and cleared after a drop.
        /// </summary>
        private object m_DraggedObject;
        /// <summary>
        /// The node under the pointer during a drag, and the time the pointer reached it; both
        /// drive hover-to-expand.
        /// </summary>
        private TreeNode m_LastDragDestination;
        private DateTime m_LastDragDestinationTime;

        /// <summary>
        /// Selects the dragged node, records its content and asks the drag-drop service for a data
        /// object with no parameters. DoDragDrop runs its own loop until the drag ends.
        /// </summary>
        private void TreeViewItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Item is NavigatorNode)
            {
                m_TreeView.SelectedNode = e.Item as TreeNode;
                var nodeContent = GetNodeContent(e.Item as TreeNode);
                m_DraggedObject = nodeContent;
                var dragDropData = m_DragDropService.BuildDragDropData(new[]{nodeContent}, new IParameter[]{}, this);
                m_TreeView.DoDragDrop(dragDropData, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            }
        }

        private void TreeViewDragOver(object sender, DragEventArgs e)
        {
            var destinationNode = GetDestinationNode();
            // The hover clock restarts whenever the pointer reaches a different node, including
            // going from a node to empty space.
            if (destinationNode != m_LastDragDestination)
            {
                m_LastDragDestination = destinationNode;
                m_LastDragDestinationTime = DateTime.Now;
            }
            if (destinationNode != null)
            {
                var timeHovering = DateTime.Now.Subtract(m_LastDragDestinationTime);
                // Hovering more than half a second over one node expands it. Example: the pointer
                // arrives at t = 0; a DragOver at 0.3 s does nothing, one at 0.6 s expands the
                // node.
                if (timeHovering.TotalSeconds > 0.5)
                {
                    destinationNode.Expand();
                }
            }
            else
            {
                // Outside any node the drop is refused and neither autoscroll nor the controller
                // runs.
                e.Effect = DragDropEffects.None;
                return;
            }

            m_DragDropController.PerformDragDropAutoScroll(m_TreeView, e);
            m_DragDropController.SetDragDropEffect(GetNodeContent(destinationNode), this, e);
        }

        /// <summary>
        /// Uses the current Control.MousePosition in screen coordinates, converted to the tree's
        /// client coordinates, rather than the event's own point.
        /// </summary>
        private TreeNode GetDestinationNode()
        {
            var mousePosition = new Point(MousePosition.X, MousePosition.Y);
            return m_TreeView.GetNodeAt(m_TreeView.PointToClient(mousePosition));
        }

        /// <summary>
        /// The dragged node's parent content is captured before the drop, because UpdateTree
        /// rebuilds every node afterwards. After the drop, NodeDoubleClicked is raised for that old
        /// parent, the dragged object is reselected (or the selection becomes null), and
        /// m_DraggedObject is cleared.
        /// </summary>
        private void TreeViewDragDrop(object sender, DragEventArgs e)
        {
            var destinationContent = GetNodeContent(GetDestinationNode());

            var draggedNode = FindTreeNodeWithContentInHierarchySet(m_TreeView.Nodes, m_DraggedObject);
            object parentContent = null;
            if (draggedNode != null && draggedNode.Parent != null)
            {
                parentContent = GetNodeContent(draggedNode.Parent);
            }

            m_DragDropController.PerformDrop(destinationContent, this, e);
            UpdateTree();
            if (parentContent != null)
            {
                RaiseNodeDoubleClicked(parentContent);
            }
            m_TreeView.SelectedNode = FindTreeNodeWithContentInHierarchySet(m_TreeView.Nodes, m_DraggedObject);
            m_DraggedObject = null;
        }

        private static void TreeViewDragEnter(object sender, DragEventArgs e)
        {
            
        }


        #region Start of Freeze Refactoring

        /// <summary>
        /// The null check lets this run before Configure has built the tree; EndUpdate below does
        /// the same.
        /// </summary>
        public void BeginUpdate()
        {
            if (m_TreeView != null)
            {
                m_TreeView.BeginUpdate();
            }
        }

        public void EndUpdate()
        {
            if (m_TreeView != null)
            {
                m_TreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Takes a NavigatorNode directly, or looks one up by its Content among loaded nodes.
        /// Expansion state is read before the reload. A positive expandDepth wins; otherwise an
        /// expanded node is expanded one level again and a collapsed one stays collapsed. Example:
        /// expanded node with expandDepth 0 is reloaded, then expanded to depth 1.
        /// </summary>
        public void RefreshNode(IContentProvider node, int expandDepth)
        {
            var navigatorNode = node as NavigatorNode;
            if (navigatorNode == null)
            {
                navigatorNode = FindNode(content => Equals(content, node.Content));
            }

            if (navigatorNode != null)
            {
                int targetDepth = navigatorNode.IsExpanded ? 1 : 0;
                RefreshNode(navigatorNode);
                ExpandToDepth(new[] { navigatorNode }, (expandDepth > 0) ? expandDepth : targetDepth);
            }
        }

        /// <summary>
        /// On no match, node stays null and the result is false.
        /// </summary>
        public bool TryFindNode(Predicate<object> matchContent, out IContentProvider node)
        {
            node = null;
            var navigatorNode = FindNode(matchContent);
            if (navigatorNode != null)
            {
                node = navigatorNode;
            }

            return node != null;
        }

        /// <summary>
        /// Tests each root regardless of DescendIntoNode, then its loaded subtree depth-first;
        /// nothing is loaded.
        /// </summary>
        private NavigatorNode FindNode(Predicate<object> matchContent)
        {
            foreach (TreeNode node in m_TreeView.Nodes)
            {
                var content = GetNodeContent(node);
                if (matchContent(content))
                {
                    return (NavigatorNode) node;
                }

                var result = FindNodeDepthFirst(node, matchContent);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }


        #endregion

        /// <summary>
        /// The answer is only whether the tree has focus, whatever the condition, so the Apps key
        /// is taken only while the tree is focused.
        /// </summary>
        public bool PreFilterKeyMessage(IKeyFilterCondition condition)
        {
            return m_TreeView.Focused;
        }

        #region Obsolete

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DefaultNavigator
            // 
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
