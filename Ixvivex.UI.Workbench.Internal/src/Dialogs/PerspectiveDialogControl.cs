/*
 * Lets the user pick, apply, save, overwrite and remove page perspectives through an IPageService.
 * RetrievePerspectives refills the list box from AvailablePerspectives at construction and after
 * each save or removal. Apply loads the selected perspective from the Apply button, a double-click
 * or the Return key. Saving asks the page service for a configuration built from the current
 * layout and adds it as a user perspective; Remove and Override are enabled only while a user
 * perspective is selected. Configure sets the owning dialog once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Workbench.Internal.Properties;

namespace Ixvivex.UI.Workbench.Internal.Dialogs {
    /// <summary>
    /// PerspectiveDialogControl.
    /// </summary>
    public partial class PerspectiveDialogControl : UserControl, IDialogAware {
        readonly IPageService m_PageService;

        /// <summary>
        /// Set by the first Enter on either text box; after that both boxes keep what the user
        /// types.
        /// </summary>
        bool m_TextBoxesInitialized;

        /// <summary>
        /// One delegate is added to and later removed from both Enter events.
        /// </summary>
        readonly EventHandler m_TextBoxClearer;
        IDialog m_OwningDialog;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pageService"></param>
        public PerspectiveDialogControl(IPageService pageService) {
            m_PageService = pageService;
            // The controls exist only after InitializeComponent, so the handlers below are
            // attached after it.
            InitializeComponent(); 
            m_TextBoxClearer = new EventHandler(m_TextBox_FirstEnter);

            // clear the text boxes on first entry
            m_TextBoxName.Enter += m_TextBoxClearer;
            m_TextBoxDescription.Enter += m_TextBoxClearer;

            m_TextBoxName.TextChanged += new EventHandler(m_TextBoxName_TextChanged);

            // Add stays disabled until the name TextChanged handler sees a usable name.
            m_ButtonAdd.Enabled = false;

            m_ListBoxPerspectives.SelectionMode = SelectionMode.One;
            // A double-click applies the selection like the Apply button; MouseEventArgs fits the
            // handler's EventArgs parameter.
            m_ListBoxPerspectives.MouseDoubleClick += new MouseEventHandler(m_ButtonApply_Click);

            // Filling the list selects its first item, which raises SelectedIndexChanged and sets
            // Remove and Override for that item.
            RetrievePerspectives();
        }

        void m_ButtonOverride_Click(object sender, EventArgs e) {
            PerspectiveConfiguration config = m_ListBoxPerspectives.SelectedItem as PerspectiveConfiguration;

            // NB: contract runtime sanity checks
            if (config == null) {
                return;
            }

            // The user perspective is removed first and then saved again from the current layout
            // with the same id, name and description, so it is replaced rather than duplicated.
            m_PageService.RemoveUserPerspective(config.Id);
            SavePerspective(config.Id, config.Name, config.Description);
        }

        void m_ButtonAdd_Click(object sender, EventArgs e) {
            // The name also serves as the id. Clearing the name box afterwards raises TextChanged,
            // which checks Add again for the empty name.
            SavePerspective(m_TextBoxName.Text, m_TextBoxName.Text, m_TextBoxDescription.Text);
            m_TextBoxName.Text = String.Empty;
            m_TextBoxDescription.Text = String.Empty;        }

        void m_ListBoxPerspectives_KeyDown(Object sender, KeyEventArgs e) {
            if (e.KeyData == Keys.Return) {
                // Marking the key handled stops the list box from processing Return further.
                e.Handled = true;
                Apply();
            }
        }

        void m_ButtonApply_Click(object sender, EventArgs e) {
            Apply();
        }

        void m_ButtonRemove_Click(object sender, EventArgs e) {
            // Remove is enabled only while a user perspective is selected, so a selection is
            // expected here.
            string id = (m_ListBoxPerspectives.SelectedItem as PerspectiveConfiguration).Id;

            // remove a user perspective
            if (m_PageService.IsUserPerspective(id)) {
                m_PageService.RemoveUserPerspective(id);

                // refresh the interface
                RetrievePerspectives();
            }
        }

        void m_ListBoxPerspectives_SelectedIndexChanged(object sender, EventArgs e) {
            // test if the perspective selected is a user created one
            // if so enable the remove button
            PerspectiveConfiguration config = m_ListBoxPerspectives.SelectedItem as PerspectiveConfiguration;
            // A null selection, such as after the list is cleared, takes the else branch and
            // disables both buttons.
            if (config != null && m_PageService.IsUserPerspective(config.Id)) {
                // user perspective
                m_ButtonRemove.Enabled = true;
                m_ButtonOverride.Enabled = true;
            } else {
                // static perspective
                m_ButtonOverride.Enabled = false;
                m_ButtonRemove.Enabled = false;
            }
        }

        void m_TextBoxName_TextChanged(object sender, EventArgs e) {
            // The existence check runs first. For example, a name that is already taken shows the
            // duplicate warning. An empty name that does not exist shows the enter-name prompt. A
            // new name such as "Debug" enables Add and clears the warning. In each case except the
            // last, Add is disabled.
            if (m_PageService.PerspectiveExists(m_TextBoxName.Text)) {
                m_LabelWarning.Text = Properties.Resources.PerspectiveNameAlreadyExists;
                m_ButtonAdd.Enabled = false;
            } else {
                if (m_TextBoxName.Text == String.Empty) {
                    m_LabelWarning.Text = Properties.Resources.PerspectiveDialogPleaseEnterName;
                    m_ButtonAdd.Enabled = false;
                } else {
                    m_ButtonAdd.Enabled = true;
                    m_LabelWarning.Text = string.Empty;
                }
            }
        }

        void m_TextBox_FirstEnter(object sender, EventArgs e) {
            // clean out the texts only once, on first entry
            if (m_TextBoxesInitialized) {
                return;
            }

            m_TextBoxName.Text = String.Empty;
            m_TextBoxDescription.Text = String.Empty;
            m_LabelWarning.Text = Properties.Resources.PerspectiveDialogPleaseEnterName;

            m_TextBoxesInitialized = true;
            // Both boxes are unsubscribed, so neither clears again, even the one that was never
            // entered.
            m_TextBoxName.Enter -= m_TextBoxClearer;
            m_TextBoxDescription.Enter -= m_TextBoxClearer;
        }

        void RetrievePerspectives() {
            m_ListBoxPerspectives.Items.Clear();
            foreach (PerspectiveConfiguration config in m_PageService.AvailablePerspectives) {
                m_ListBoxPerspectives.Items.Add(config);
                // Selecting item 0 on each pass leaves the first perspective selected; with no
                // perspectives available, the loop never runs and nothing is selected.
                m_ListBoxPerspectives.SelectedItem = m_ListBoxPerspectives.Items[0];
            }
        }

        void Apply() {
            // With nothing selected, Apply does nothing.
            if (m_ListBoxPerspectives.SelectedItem != null) {
                m_PageService.LoadPerspective((m_ListBoxPerspectives.SelectedItem as PerspectiveConfiguration).Id);
            }
        }

        void SavePerspective(string id, string name, string description) {
            // The page service builds the layout snapshot from the id, name and description; the
            // icon name is the same for every saved perspective.
            PerspectiveConfiguration config = new PerspectiveConfiguration(m_PageService.CreatePerspectiveFromCurrentLayout(id, name, description, "defaulticons.world.png"));
            m_PageService.AddUserPerspective(config);

            RetrievePerspectives();
        }

        public IDialog OwningDialog {
            get { return m_OwningDialog; }
        }

        /// <param name="owningDialog"></param>
        public void Configure(IDialog owningDialog) {
            // A second call throws PlatformConfigurationException even with the same dialog;
            // passing null leaves the field empty, so a later call can still set it.
            if (m_OwningDialog == null) {
                m_OwningDialog = owningDialog;
            } else {
                throw new Core.Runtime.PlatformConfigurationException("Write Once Configuration Violation");
            }
        }
        
        public object Control {
            // Exposes this UserControl itself as the dialog content.
            get { return this; }
        }
    }
}
