/*
 * A tree node that mirrors one content object, taking its text, tooltip and icons from the label
 * decorator service. If the content raises PropertyChanged, the node redraws itself; if the
 * content is itself a content provider, its ContentChanged makes the owning navigator rebuild this
 * node's children, and the node then raises its own ContentChanged. Handlers are attached in the
 * constructor and detached by Cleanup; until then the content's events keep referring to the node.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Navigator.Internal.Resources;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Navigator.Internal
{
	internal class NavigatorNode : TreeNode, IContentProvider
	{
		#region Fields

		private readonly ILabelDecoratorService m_LabelService;
		private readonly INotifyPropertyChanged m_ContentPropertyChangedSupport;
		private readonly DefaultNavigator m_Navigator;
		private readonly IContentProvider m_SubContentProviderSupport;

		private ILog m_Log;
		private readonly object m_Content;
		private readonly object m_ParentContent;

		#endregion

		/// <summary>
		/// The navigator is stored before the first UpdateNodeRepresentation because icon changes
		/// notify it during that call.
		/// </summary>
		public NavigatorNode(object content, object parentContent, ILabelDecoratorService labelService, DefaultNavigator navigator, ILog log)
		{
			m_Content = content;
			m_ParentContent = parentContent;
			m_LabelService = labelService;
			m_Log = log;

			m_ContentPropertyChangedSupport = m_Content as INotifyPropertyChanged;
			
			m_SubContentProviderSupport = m_Content as IContentProvider;

			m_Navigator = navigator;
			WirePropertyChangedHandler();
			WireSubContentProviderChangedHandler();

			UpdateNodeRepresentation();
		}

		private void WireSubContentProviderChangedHandler()
		{
			if (m_SubContentProviderSupport != null)
			{
				m_SubContentProviderSupport.ContentChanged += OnContentChanged;
			}
		}

		private void UnwireSubContentProviderChangedHandler()
		{
			if (m_SubContentProviderSupport != null)
			{
				m_SubContentProviderSupport.ContentChanged -= OnContentChanged;
			}
		}

		/// <summary>
		/// Children are rebuilt before ContentChanged is raised, so listeners see the updated
		/// subtree.
		/// </summary>
		private void OnContentChanged(object sender, System.EventArgs e)
		{
			m_Navigator.UpdateNodeChildren(this);
			RaiseContentChanged();
		}

		private void WirePropertyChangedHandler()
		{
			if (m_ContentPropertyChangedSupport != null)
			{
				m_ContentPropertyChangedSupport.PropertyChanged += ContentPropertyChanged;
			}
		}

		private void UnwirePropertyChangedHandler()
		{
			if (m_ContentPropertyChangedSupport != null)
			{
				m_ContentPropertyChangedSupport.PropertyChanged -= ContentPropertyChanged;
			}
		}

		public void Cleanup()
		{
			UnwirePropertyChangedHandler();
			UnwireSubContentProviderChangedHandler();
		}

		/// <summary>
		/// Both branches redraw, so any PropertyChanged from the content refreshes the node
		/// whatever the sender or property name.
		/// </summary>
		private void ContentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (sender != null && m_Content == sender)
			{
				UpdateNodeRepresentation();
			}
			else
			{
				UpdateNodeRepresentation();
			}
		}

		private delegate void UpdateNodeRepresentationDelegate();

		private void UpdateNodeRepresentation()
		{
			// When the node sits in a TreeView and this runs off that view's UI thread, the method
			// re-runs itself on the UI thread via Invoke and returns; a node not yet in a tree
			// updates directly.
			if ((TreeView != null) && TreeView.InvokeRequired)
			{
				var updateNodeRepresentation = new UpdateNodeRepresentationDelegate(UpdateNodeRepresentation);
				TreeView.Invoke(updateNodeRepresentation);
				return;
			}

			string name = m_LabelService.GetName(m_Content);
			string description = m_LabelService.GetDescription(m_Content);

			Name = name;
			Text = name;
			ToolTipText = SetToolTipText(description);

			// Content with no icon id falls back to the default help icon, and the selected icon
			// below does the same.
			string imageKey;
			if (!m_LabelService.TryGetIconId(m_Content, out imageKey))
			{
				imageKey = @"defaulticons.help.png";
			}
			// The navigator is notified only when the key actually changes, so redrawing unchanged
			// content sends no notification; the selected icon follows the same rule.
			if (ImageKey != imageKey)
			{
				ImageKey = imageKey;
				m_Navigator.NotifyNodeImageKeyChanged(this);
			}

			string selectedImageKey;
			if (!m_LabelService.TryGetSelectedIconId(m_Content, out selectedImageKey))
			{
				selectedImageKey = @"defaulticons.help.png";
			}
			if (SelectedImageKey != selectedImageKey)
			{
				SelectedImageKey = selectedImageKey;
				m_Navigator.NotifyNodeSelectedImageKeyChanged(this);
			}
		}

		/// <summary>
		/// Word-wraps the description at a width of 100 for the tooltip; a null description leaves
		/// the tooltip null.
		/// </summary>
		private static string SetToolTipText(string description)
		{
			const int textLenghtBeforeWrapping = 100;
			return null != description ? StringUtils.WordWrap(description, textLenghtBeforeWrapping) : null;
		}

		protected ILog Log
		{
			get { return m_Log; }
		}

		public object Content
		{
			get { return m_Content; }
		}

		public object ParentContent
		{
			get { return m_ParentContent; }
		}

		public event System.EventHandler<System.EventArgs> ContentChanged;

		private void RaiseContentChanged()
		{
			var handler = ContentChanged;
			if (handler != null)
			{
				handler(this, System.EventArgs.Empty);
			}
		}
	}
}
