/*
 * Presents a picker for creating new items: a navigator of categories on the left, a large-icon
 * list of that category's items on the right, and a description strip below. Item configurations
 * are fetched from the extension registry under "ixvivex.ui.workbench.newItems" and grouped by
 * category the first time they are needed, which happens during construction. Clicking a navigator
 * node refills the list, clicking an item shows its description, and double-clicking runs the
 * item's command against the current contexts. The owning view part and owning dialog are each
 * write-once.
 */
using System;

using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Xml.Serialization;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Navigator;

namespace Ixvivex.UI.Workbench.Internal.Views { 
	/// <summary>
	/// Summary description for NewDialog.
	/// </summary>
	internal sealed class NewDialog : Panel, IView, IDialogAware  {
        private readonly IExtensionRegistry m_ExtensionRegistry;
        private readonly IContextService m_ContextService;
        private readonly ICommandService m_CommandService;
		private readonly INavigatorFactory m_NavigatorFactory;
        private readonly IIconResourceService m_IconService;
        private readonly ILogProvider m_LogProvider;

        internal ListView m_ListView = new ListView();
        private SplitContainer m_Split1;
        private SplitContainer m_Split2;
        private Label m_Description;

        public NewDialog(IContextService contextService, 
                         ICommandService commandService, 
			             IExtensionRegistry extensionRegistry, 
			             INavigatorFactory navigatorFactory,
                         IIconResourceService iconService,
                         ILogProvider logProvider) {
			m_ContextService = contextService;
            m_CommandService = commandService;
            m_IconService = iconService;
			m_ExtensionRegistry = extensionRegistry;
			m_NavigatorFactory = navigatorFactory;
            m_LogProvider = logProvider;

            // The visual setup must run first, because the navigator is placed into
            // m_Split1.Panel1, which only exists once InitializeVisualComponents has created
            // m_Split1.
            InitializeVisualComponents();
			InitializeNavigator();
		}

        public const string NavigatorId = "ixvivex.ui.workbench.internal.navigator.configurations.NewDialogNavigatorConfiguration"; 

        /// <summary>
        /// Stays null until ConfigurationsByCategory is first read; each key is a category name and
        /// each value holds that category's items in fetch order.
        /// </summary>
        private Dictionary<string,List<NewItemConfiguration>> m_ConfigurationsByCategory;
        private IViewPart m_OwningViewPart;
        private const string DefaultIconId = "defaulticons.page_white_empty.png";

        private Dictionary<string,List<NewItemConfiguration>> ConfigurationsByCategory {
			get {
				if (m_ConfigurationsByCategory == null) {
					m_ConfigurationsByCategory = new Dictionary<string,List<NewItemConfiguration>>();
                    ConfigurationSupplier<NewItemConfiguration> supplier = new ConfigurationSupplier<NewItemConfiguration>(m_ExtensionRegistry);
                    IDictionary<string, NewItemConfiguration> itemSet = supplier.Fetch("ixvivex.ui.workbench.newItems");
					foreach (NewItemConfiguration container in itemSet.Values) {
						AddConfigurationToCategory(container);
					}
				}
				return m_ConfigurationsByCategory;
			}
		}

        /// <summary>
        /// Only called from the ConfigurationsByCategory getter, after the dictionary has been
        /// created. A missing category is written back into the configuration object itself as
        /// "Misc", so later reads of cfg.Category see it too. For example, items with Category
        /// null, "Data" and "Data" give two keys: "Misc" with one item and "Data" with two.
        /// </summary>
        private void AddConfigurationToCategory(NewItemConfiguration cfg) {
			if (string.IsNullOrEmpty(cfg.Category)) {
				cfg.Category = "Misc";
			}
			var configurationsList = default(List<NewItemConfiguration>);
			if (m_ConfigurationsByCategory.TryGetValue(cfg.Category, out configurationsList)) {
				configurationsList.Add(cfg);
			} else {
				configurationsList = new List<NewItemConfiguration>();
				configurationsList.Add(cfg);
				m_ConfigurationsByCategory.Add(cfg.Category, configurationsList);
			}
		}

		/// <summary>
		/// Set up contents of view.
		/// </summary>
		private void InitializeVisualComponents() {
			Dock = DockStyle.Fill;

			// m_Split1 splits left and right (navigator and item list); m_Split2 splits top and
			// bottom, with m_Split1 in its top panel and the description label in its bottom
			// panel.
			m_Split1 = new SplitContainer();
            m_Split1.Orientation = Orientation.Vertical;
			m_Split1.Dock = DockStyle.Fill;
			m_Split1.BorderStyle = BorderStyle.FixedSingle;

			m_Split2 = new SplitContainer();
			m_Split2.Orientation = Orientation.Horizontal;
			m_Split2.Dock = DockStyle.Fill;
			m_Split2.BorderStyle = BorderStyle.FixedSingle;
			// Applied once the container is large enough; SplitContainer rejects a distance
			// that does not fit its current size.
			m_Split2.SizeChanged += Split2SizeChanged;

			Controls.Add(m_Split2);
            m_Split2.Panel1.Controls.Add(m_Split1);
            
            m_ListView.Dock = DockStyle.Fill;
            m_ListView.Font = WorkbenchConfiguration.Instance.TextFont;
            m_ListView.Scrollable = false;
            m_ListView.LabelWrap = false;
            m_Split1.Panel2.Controls.Add(m_ListView);

            m_Description = new Label();
            m_Description.Dock = DockStyle.Top;
            m_Description.Font = WorkbenchConfiguration.Instance.TextFont;
            m_Split2.Panel2.Controls.Add(m_Description);


            m_ListView.MultiSelect = false;
            m_ListView.View = System.Windows.Forms.View.LargeIcon;
            // This image list is filled on demand in OnNodeClicked and is never emptied, so icons
            // loaded for one category stay cached when another category is shown.
            m_ListView.LargeImageList = new ImageList();
            m_ListView.Click += ListBoxClick;
            m_ListView.DoubleClick += ListBoxDoubleClick;
		}

		private void Split2SizeChanged(object sender, EventArgs e) {
			// The splitter is set only if the top panel can be 180 pixels tall after reserving the
			// bottom panel's minimum size and the splitter itself. With a client height of 250,
			// Panel2MinSize 25 and SplitterWidth 4, 250 - 25 - 4 = 221 passes; a height of 200
			// gives 171 and waits for a later resize. The handler unsubscribes itself, so the
			// distance is applied only once and later resizes keep whatever the user has set.
			if (m_Split2.ClientSize.Height - m_Split2.Panel2MinSize - m_Split2.SplitterWidth >= 180) {
				m_Split2.SizeChanged -= Split2SizeChanged;
				m_Split2.SplitterDistance = 180;
			}
		}

		private void InitializeNavigator() {
			// One root node is added per category key, each carrying that category's configuration
			// list, so OnNodeClicked can look the list up again by category name.
			INavigator navigator = m_NavigatorFactory.CreateNavigator(NavigatorId);
			foreach (string categoryName in ConfigurationsByCategory.Keys) {
				navigator.AddRootElement(new NewItemCategory(categoryName, ConfigurationsByCategory[categoryName]));
			}
			navigator.NodeClicked += OnNodeClicked;
			((Control)navigator).Font = WorkbenchConfiguration.Instance.TextFont;
            //
            // Place the navigator on the left panel
			m_Split1.Panel1.Controls.Add(navigator as Control);
		}


        #region IView implementation

        IViewPart IView.OwningViewPart {
            get {
                return m_OwningViewPart;
            }
        }

        void IView.Configure(IViewPart owningPart) {
            // A second call and a null owner both fail with the same exception, leaving the first
            // owner in place.
            if (m_OwningViewPart != null || owningPart == null) {
                throw new InvalidOperationException("Write Once Configuration Violation");
            }
            m_OwningViewPart = owningPart;
        }

        Control IView.Widget {
            get {
                return this;
            }
        }

        private void ListBoxClick(Object sender, EventArgs e) {
            if (m_ListView.SelectedItems.Count > 0) {
                // The tag is the configuration attached in OnNodeClicked. The description falls
                // back to the item name when empty, and the text is cleared when nothing with such
                // a tag is selected.
                NewItemConfiguration cfg = m_ListView.SelectedItems[0].Tag as NewItemConfiguration;
                if (cfg != null) {
                    m_Description.Text = String.IsNullOrEmpty(cfg.Description) ? cfg.Name: cfg.Description;
                    return;
                }
            }
            m_Description.Text = String.Empty;
        }

        private void ListBoxDoubleClick(Object sender, EventArgs e) {
            if (m_ListView.SelectedItems.Count > 0) {
                NewItemConfiguration cfg = m_ListView.SelectedItems[0].Tag as NewItemConfiguration;
                if (cfg != null) {
                    // The command runs with the root context, the currently active contexts and an
                    // empty parameter list, and this view is passed as the fourth argument. The
                    // command is looked up by the selected configuration's CommandId.
                    ICommandExecutionArguments args = new CommandExecutionArguments(m_ContextService.RootContext,
                        m_ContextService.ActiveContexts, new IParameter[0], this);
                    m_CommandService.GetCommand(cfg.CommandId).Execute(args);
                    return;
                }
            }
            m_Description.Text = String.Empty;
        }

        private void OnNodeClicked(object sender, NavigatorNodeClickEventArgs e) {
            // Clear all previous list item entries of the list widget
            m_ListView.Items.Clear();
            // A clicked node whose tag is not a NewItemCategory shows no items.
            NewItemCategory newItemCategory = e.Tag as NewItemCategory;
            List<NewItemConfiguration> configurationList;
            // A node without a NewItemCategory tag, or a category name that is not in the
            // dictionary, leaves the list empty after the Clear above.
            if (newItemCategory != null && ConfigurationsByCategory.TryGetValue(newItemCategory.Name, out configurationList)) {
                foreach (NewItemConfiguration config in configurationList) {
                    ListViewItem item = new ListViewItem();
                    // The item must be added before its icon is handled, because item.ImageList
                    // comes from the owning list view and is unavailable while the item is
                    // unattached.
                    m_ListView.Items.Add(item);
                    // Define and set the icon
                    if (!string.IsNullOrEmpty(config.IconId)) {
                        // Images are keyed by icon id, so each icon is requested from the icon
                        // service at most once per list view, however many items or node clicks
                        // use it.
                        if (!item.ImageList.Images.ContainsKey(config.IconId)) {
                            item.ImageList.Images.Add(config.IconId, m_IconService.GetImage(config.IconId));
                        }
                        item.ImageKey = config.IconId;
                    } else {
                        // Otherwise set the default one
                        if (!item.ImageList.Images.ContainsKey(DefaultIconId)) {
                            item.ImageList.Images.Add(DefaultIconId, m_IconService.GetImage(DefaultIconId));
                        }
                        // Items without an icon id share one default image, which is also loaded
                        // once under DefaultIconId.
                        item.ImageKey = DefaultIconId;
                    }
                    // Set up the labels name and description
                    item.Text = config.Name;
                    item.Name = config.Id;
                    item.ToolTipText = config.Description;
                    // Remember a reference to the source
                    item.Tag = config;
                }
            }
            // Update the icon visuals to reflect the new configuration.
            m_ListView.Refresh();
        }
        #endregion

        #region IDialogAware Members

        private IDialog m_OwningDialog;

        public IDialog OwningDialog {
            get {
                return m_OwningDialog;
            }
        }

        public void Configure(IDialog owningDialog) {
            // A null owner is stored as is, so the slot stays open and a later call can still set
            // it. Once a non-null dialog is stored, any further call throws.
            if (m_OwningDialog == null) {
                m_OwningDialog = owningDialog;
            } else {
                throw new PlatformConfigurationException("Write Once Configuration Violation");
            }
        }

        public object Control {
            get {
                return this;
            }
        }

        #endregion

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // NewDialog
            // 
            this.ResumeLayout(false);

        }
	}
}
