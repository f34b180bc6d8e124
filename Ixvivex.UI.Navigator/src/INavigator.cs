using System;
using System.Collections;
using System.Collections.Generic;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Filters;

namespace Ixvivex.UI.Navigator 
{
	/// <summary>Provides basic functionality of all navigators. Derivates implement a concrete GUI component using INavigator implementation.</summary>
	public interface INavigator : IRuntimePart, IIdentifiable<string>,  IConfigurable<NavigatorConfiguration>, IConfigurable<ISelectionProvider>
	{
		#region Properties
		/// <summary>Gets the content.</summary>
		ICollection<object> RootElements { get; }

		/// <summary>
		/// Adds every item of the sequence as a separate root element.
		/// </summary>
		void AddRootElements( IEnumerable elements );

		void AddRootElement( object element );

		/// <summary>
		/// Despite the plural name, this overload removes a single root element.
		/// </summary>
		void RemoveRootElements(object element);

		void RemoveRootElements(IEnumerable elements);

		void Clear();

		[Experimental( "use it on your own risk: that means, unsure, if this will remain." )]
		void Refresh();

		[Experimental( "use it on your own risk: that means, unsure, if this will remain." )]
		void ReorderChildNodes( object nodeContent );

		[Experimental( "use it on your own risk: that means, unsure, if this will remain." )]
		void ReorderChildNodesOfParent( object nodeContent );

		[Experimental( "use it on your own risk: that means, unsure, if this will remain." )]
		object GetSelectedNodeContent();

		/// <summary>Returns the currently selected node content path. The path starts with the root element, and ends with the selected element. If no element has focus, the returned collection is empty.</summary>
		/// <returns>The current content path.</returns>
		object[] GetSelectedNodeContentPath();

		/// <summary>Collapse the whole tree.</summary>
		void CollapseAllNodes();

		/// <summary>Collapse the current node.</summary>
		void CollapseCurrentNode();

		/// <summary>Expand the whole tree.</summary>
		void ExpandAllNodes();

		/// <summary>Expand the current node.</summary>
		void ExpandCurrentNode();

		/// <summary>Expands the current node to the specified depth.</summary>
		/// <param name="depth">The depth.</param>
		void ExpandCurrentNode( int depth );

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="INavigator"/>
		/// provides selection, i.e. if single left click selects the element.
		/// </summary>
		/// <value><see langword="true"/> if the content is selected by one left click; <see langword="false"/>, if left single click is used to expand or collapse a node.</value>
		bool ProvideSelection { get; set; }
		
		/// <summary>
		/// Gets or sets the func which decides which nodes will be descend
		/// </summary>
		/// <value>The predicate.</value>
		Func<object, bool> DescendIntoNode { get; set; }
		#endregion
		
		#region Events
		/// <summary>Occurs when a node is left clicked.</summary>
		event EventHandler<NavigatorNodeClickEventArgs> NodeClicked;
		#endregion

		#region Methods
		/// <summary>Selects an node with the specified content, when the contexts equals, not just Equality Signs fine.</summary>
		/// <param name="content">The content to search.</param>
		/// <returns><see langword="true" /> if the specified node could be selected; otherwise <see langword="false" />.</returns>
		bool TrySelectNode(object content);
		/// <summary>
		/// When ignoreDescentIntoNodes is true, the DescendIntoNode filter is not consulted;
		/// compareNodes decides which content counts as a match.
		/// </summary>
		bool TrySelectNode(object content, bool ignoreDescentIntoNodes, Func<object, object, bool> compareNodes);


		/// <summary>Expands the path to the specified root element with all its subchildren.</summary>
		/// <param name="contentPath">Content path starting from the root element.</param>
		void ExpandPath(object[] contentPath);
		/// <summary>
		/// Rebuilds the children of the selected node, unlike RefreshParentNode, which rebuilds one
		/// level higher.
		/// </summary>
		void RefreshCurrentNode();
		void RefreshParentNode();
		#endregion

		/// <summary>
		/// Occurs when a node is double clicked.
		/// </summary>
		event EventHandler<NavigatorNodeClickEventArgs> NodeDoubleClicked;

		/// <summary>
		/// Occurs when a node is context clicked. (e.g. <c>ControlMouseDown</c>).
		/// </summary>
		event EventHandler<NavigatorNodeClickEventArgs> NodeContextClicked;
		/// <summary>
		/// Calls must be paired with EndUpdate so the view resumes redrawing after a batch of
		/// changes.
		/// </summary>
		void BeginUpdate();
		void EndUpdate();

		/// <summary>
		/// There is no way, get a node, because they could moved or pressented more than once.
		/// </summary>
		bool TryFindNode(Predicate<object> content, out IContentProvider node);
		/// <summary>
		/// Rebuilds the given node and expands it up to expandDepth levels.
		/// </summary>
		void RefreshNode(IContentProvider node, int expandDepth);
	}
}
