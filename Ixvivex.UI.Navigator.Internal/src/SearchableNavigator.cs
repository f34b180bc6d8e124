using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.UI.DragDrop;
using Ixvivex.UI.WinForms;
using Ixvivex.UI.WinForms.DragDrop;
using Ixvivex.UI.WinForms.Utilities;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Navigator.Internal
{
	/// <summary>
	/// Represents an implementation of INavigator having tree search functionality.
	/// </summary>
	internal class SearchableNavigator : DefaultNavigator
	{
		#region Fields

		private readonly IGlobalizationService m_GlobalizationService;
		private readonly Color m_HighlightColor = Color.Yellow;

		/// <summary>
		/// Check if tree is filtered
		/// </summary>
		private bool m_IsFiltered;

		/// <summary>
		/// Text filter has changed (keyup)
		/// </summary>
		private bool m_FilterTextChanged;

		/// <summary>
		/// Filter panel for widget
		/// </summary>
		private FilterPanel m_FilterPanel;

		/// <summary>
		/// Delayed search timer
		/// </summary>
		private DelayedControlEventHandler m_DelayedSearchTimer;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new <i>SearchableNavigator</i> in a not-configured state.
		/// After construction use <i>Configure</i> to get the navigator ready for use.
		/// </summary>
		public SearchableNavigator()
		{ }

		/// <summary>
		/// Initializes a new <i>SearchableNavigator</i> and initializes its visual components.
		/// </summary>
		/// <param name="hds">The <i>IHierarchyDecoratorService</i>.</param>
		/// <param name="irs">The <i>IIconResourceService</i>.</param>
		/// <param name="lds">The <i>ILabelDecoratorService</i>.</param>
		/// <param name="toolbarFactory">The <i>IToolbarFactory</i>.</param>
		/// <param name="logProvider">The <i>ILogProvider</i>.</param>
		/// <param name="dragDropService">The <i>IDragDropService</i>.</param>
		/// <param name="globalizationService">the <i>IGlobalizationService</i>.</param>
		/// <param name="dragDropController"/>
		/// <param name="keyFilterService"></param>
		public SearchableNavigator(IHierarchyDecoratorService hds, IIconResourceService irs, ILabelDecoratorService lds, IToolbarFactory toolbarFactory, ILogProvider logProvider, IDragDropService dragDropService, IGlobalizationService globalizationService, IDragDropController dragDropController, IKeyFilterService keyFilterService)
			: base(hds, irs, lds, toolbarFactory, logProvider, dragDropService, dragDropController, keyFilterService)
		{
			m_GlobalizationService = globalizationService;
		}

		#endregion

		protected override void InitializeVisualComponents()
		{
			base.InitializeVisualComponents();
			
			BuildFilterPanel(out m_FilterPanel);
			Controls.Add(m_FilterPanel);

			// Incremental searches are queued on this handler, built with a delay of 500, instead
			// of running directly from the key handler.
			m_DelayedSearchTimer = new DelayedControlEventHandler(this, 500, true);
		}

		/// <summary>
		/// Evaluate if a string contains another string.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="find"></param>
		/// <param name="ignoreCase"></param>
		private static bool Contains(string text, string find, bool ignoreCase)
		{
			// Uses the invariant culture and throws if text is null. An empty find string always
			// matches, because IndexOf returns 0 for it.
			return text.IndexOf(find, ignoreCase ? System.StringComparison.InvariantCultureIgnoreCase : System.StringComparison.InvariantCulture) >= 0;
		}

		#region Control Events

		/// <summary>
		/// Builds incremental filter and find panel.
		/// </summary>
		/// <param name="filterPanel">Built filter and find panel.</param>
		private void BuildFilterPanel(out FilterPanel filterPanel)
		{
			// FilterPanel
			filterPanel = new FilterPanel(m_GlobalizationService);

			filterPanel.FilterTextBox.KeyUp += FilterTextBoxKeyUp;
			filterPanel.FilterTextBox.TextChanged += FilterTextBoxTextChanged;
			filterPanel.ApplySearchButton.Click += BtnApplySearchClick;
			filterPanel.FilterTextBox.KeyDown += FilterTextBoxOnKeyDown;
			filterPanel.ApplyFilterButton.CheckStateChanged += BtnApplyFilterCheckStateChanged;
			filterPanel.Dock = DockStyle.Top;
		}

		private void FilterTextBoxOnKeyDown(object sender, KeyEventArgs keyEventArgs)
		{
			if (keyEventArgs.KeyCode == Keys.Return)
			{
				// Enter with an empty box is ignored. Checking an unchecked box also raises
				// CheckStateChanged, which applies the filter as well.
				if (m_FilterPanel.FilterText == string.Empty)
				{
					return;
				}

				m_FilterPanel.ApplyFilterButton.Checked = true;
				TreeView.BeginUpdate();
				ApplyFilter();
				TreeView.EndUpdate();
			}
		}

		/// <summary>
		/// Handles KeyUp event of the txFilter.
		/// Incremental find handling.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FilterTextBoxKeyUp(object sender, KeyEventArgs e)
		{
			// Searches only in incremental mode and only once per text change.
			if ((m_FilterPanel.LinkButton.Checked) && (m_FilterTextChanged))
			{
				m_FilterTextChanged = false;
				m_DelayedSearchTimer.AddEvent(FilterOrSearchTree);
			}
		}

		private void FilterTextBoxTextChanged(object sender, System.EventArgs e)
		{
			m_FilterTextChanged = true;
		}

		/// <summary>
		/// Performs filter and/or find operation.
		/// </summary>
		private void FilterOrSearchTree()
		{
			// With the filter toggle on, empty text removes the filter instead of filtering by
			// nothing. Highlighting runs in both cases, and with empty text it clears every
			// highlight.
			if (m_FilterPanel.ApplyFilterButton.Checked)
			{
				TreeView.BeginUpdate();
				if (m_FilterPanel.FilterText != string.Empty)
				{
					ApplyFilter();
				}
				else
				{
					RemoveFilter();
				}
				TreeView.EndUpdate();
			}

			TreeView.BeginUpdate();
			ApplySearch();
			TreeView.EndUpdate();
		}

		/// <summary>
		/// Apply filter button clicked event handling.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnApplyFilterCheckStateChanged(object sender, System.EventArgs e)
		{
			// Unchecking always removes the filter. Checking with empty text changes nothing, but
			// the box stays checked.
			if (((CheckBox)sender).CheckState == CheckState.Checked)
			{
				if (m_FilterPanel.FilterText == string.Empty)
				{
					return;
				}
				TreeView.BeginUpdate();
				ApplyFilter();
				TreeView.EndUpdate();
			}
			else
			{
				TreeView.BeginUpdate();
				RemoveFilter();
				TreeView.EndUpdate();
			}
		}

		/// <summary>
		/// Hand find button is clicked event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnApplySearchClick(object sender, System.EventArgs e)
		{
			if (m_FilterPanel.FilterText == string.Empty)
			{
				return;
			}
			TreeView.BeginUpdate();
			// A manual find switches incremental mode off.
			m_FilterPanel.LinkButton.Checked = false;
			ApplySearch();
			TreeView.EndUpdate();
		}

		#endregion

		#region Tree Search

		/// <summary>
		/// Applies tree find functionality.
		/// </summary>
		private void ApplySearch()
		{
			// An empty tree has no first node to scroll to, so it is left as it is.
			if (TreeView.Nodes.Count == 0)
			{
				return;
			}
			TreeView.BeginUpdate();
			Mark(TreeView.Nodes, m_FilterPanel.FilterText);
			TreeView.TopNode = TreeView.Nodes[0];
			TreeView.EndUpdate();
		}

		/// <summary>
		/// Marks existing controls with new backcolor.
		/// </summary>
		/// <param name="nodes"></param>
		/// <param name="value"></param>
		private bool Mark(TreeNodeCollection nodes, string value)
		{
			bool found = false;
			TreeNode firstNode = null;
			foreach (TreeNode node in nodes)
			{
				if (Contains(node.Text, value, true) && value != string.Empty)
				{
					found = true;
					if (firstNode == null)
					{
						firstNode = node;
					}
					node.BackColor = m_HighlightColor;
				}
				else
				{
					node.BackColor = SystemColors.Window;
				}
				if (node.Nodes.Count > 0)
				{
					bool wasExpanded = false;
					if (!node.IsExpanded)
					{
						node.Expand();
					}
					else
					{
						wasExpanded = true;
					}
					if (!Mark(node.Nodes, value))
					{
						if (!wasExpanded)
						{
							node.Collapse();
						}
					}
					else
					{
						found = true;
					}
				}
			}
			return found;
		}

		#endregion

		#region Filter Tree

		/// <summary>
		/// Applies filtering of tree.
		/// </summary>
		private void ApplyFilter()
		{
			// This non-virtual call rebuilds the full, unfiltered tree. If that tree is empty
			// nothing can match, so the filter state stays unchanged.
			base.UpdateTree();
			if (TreeView.Nodes.Count == 0)
			{
				return;
			}

			if (m_IsFiltered)
			{
				RemoveFilter();
			}

			// Filtered rebuild, then every node is expanded so the matches become visible.
			m_IsFiltered = true;
			UpdateTree();
			ExpandAllNodes();
		}

		/// <summary>
		/// Removes tree filtering.
		/// </summary>
		private void RemoveFilter()
		{
			m_IsFiltered = false;
			UpdateTree();
		}

		protected override void UpdateTree()
		{
			if (m_IsFiltered)
			{
				// Roots are re-created from RootElements. Only roots with a match at or below them
				// are kept.
				TreeView.Nodes.Clear();

				foreach (object obj in RootElements)
				{
					if (ElementOrAnArbitraryChildMatchesFilter(obj))
					{
						TreeView.Nodes.Add(CreateNode(obj, obj));
					}
				}
			}
			else
			{
				base.UpdateTree();
			}
		}

		protected override void ProbeForChildren(NavigatorNode node)
		{
			if (m_IsFiltered)
			{
				// A placeholder is added only when some descendant matches, so branches without a
				// match show no expand marker.
				if (HierarchyDecoratorService.HasChildren(node.Content, HierarchyDecoratorSet) &&
				    ElementOrAnArbitraryChildMatchesFilter(node.Content))
				{
					node.Nodes.Add(new EmptyNode(LabelService, this, Log.GetLog(typeof (EmptyNode))));
				}
			}
			else
			{
				base.ProbeForChildren(node);
			}
		}

		protected override void AddChildNodes(NavigatorNode node)
		{
			if (m_IsFiltered)
			{
				// Existing children, placeholders included, are removed before the filtered
				// children are added.
				CleanupNodes(node.Nodes);
				// add child nodes
				foreach (object child in HierarchyDecoratorService.GetChildren(node.Content, HierarchyDecoratorSet))
				{
					if (ElementOrAnArbitraryChildMatchesFilter(child))
					{
						node.Nodes.Add(CreateNode(child, node.Content));
					}
				}
			}
			else
			{
				base.AddChildNodes(node);
			}
		}

		/// <summary>
		/// Depth-first walk over the whole subtree that stops at the first match. It runs again for
		/// every element probed, so one filter pass visits deep subtrees many times.
		/// </summary>
		private bool ElementOrAnArbitraryChildMatchesFilter(object element)
		{
			if (Contains(LabelDecoratorService.GetName(element), m_FilterPanel.FilterText, true))
			{
				return true;
			}

			if (HierarchyDecoratorService.HasChildren(element, HierarchyDecoratorSet))
			{
				foreach (object child in HierarchyDecoratorService.GetChildren(element, HierarchyDecoratorSet))
				{
					if (ElementOrAnArbitraryChildMatchesFilter(child))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// If the filter box was checked, unchecking it raises CheckStateChanged, which rebuilds
		/// the unfiltered tree before base.Clear runs.
		/// </summary>
		public override void Clear()
		{
			m_FilterPanel.ApplyFilterButton.Checked = false;
			m_FilterPanel.LinkButton.Checked = false;
			m_FilterPanel.FilterTextBox.Text = string.Empty;
			m_IsFiltered = false;
			base.Clear();
		}

		#endregion

		#region Form Designer

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
