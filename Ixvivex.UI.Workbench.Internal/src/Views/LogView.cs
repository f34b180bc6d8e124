using System;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.UI.Workbench.Internal.Resources.defaulticons;

namespace Ixvivex.UI.Workbench.Internal.Views {
    /// <summary>
    /// Registers this control as a log view for the extension point declared on LogViewController;
    /// the controller builds it through this id.
    /// </summary>
    [Extension(ExtensionId, "ixvivex.ui.workbench.internal", "ixvivex.ui.workbench.internal.logViews", typeof(LogView))]
    [Ixvivex.Core.Runtime.CodeAnalysis.Experimental("Needs review and tests.")]
    internal sealed class LogView : UserControl, ILogView {
        public const string ExtensionId = "ixvivex.ui.workbench.internal.logViewer";

        private readonly int m_CollapsedHeight;
        private readonly int m_ExpandedHeight;

        private System.ComponentModel.IContainer components;
        private GroupBox m_ControlGroupBox;
        private GroupBox m_LogMessagesGroupBox;
        private TextBox m_LogBox;
        private Label m_AutoSwitchNoticeLabel;
        private CheckBox m_AutoSwitchCheckBox;
        private Button m_ClearButton;
        private Label m_LevelLabel;
        private ComboBox m_LoggerComboBox;
        private Label m_LoggerLabel;
        private ComboBox m_LevelComboBox;
        private TextBox m_FilterTextBox;
        private Label m_FilterLabel;
        private Label m_LiveLogAllNoticeLabel;
        private Label m_IconLabel;
        private ToolTip m_ToolTip;

        public LogView() {
            InitializeComponent();
            //
            // Initialize combobox. Note that the event from the combobox must
            // not yet be wired to the control, because otherwise full refresh
            // would be invoked during the initialization process although the 
            // control is not yet inflated.
            // Initialize combobox with filter levels
            m_LevelComboBox.DataSource = Enum.GetValues(typeof(LogLevel));
            // Add wildcard "*" to logger combobox. All logger are introduced with 
            // the appearance of loggin events!
            m_LoggerComboBox.Items.Add("*");
            m_LoggerComboBox.SelectedItem = "*";
            //
            // Set initial font styles 
            m_LogBox.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 10f);
            //
            // Initialize tooltip
            m_ToolTip.SetToolTip(m_IconLabel, "Click here to show or hide the controls.");
            m_ToolTip.IsBalloon = true;
            //
            // Remember this height values as ints to allow toggeling controls without respect to the visibility
            // of those elements within the autlayout mechanism
            m_ExpandedHeight = m_ControlGroupBox.Height;
            // The collapsed height is the logger combo box's top offset, so collapsing cuts the
            // group box off just above the logger row and leaves only the controls placed higher
            // visible.
            m_CollapsedHeight = m_LoggerComboBox.Location.Y; 
        }

        public ILogViewListener Listener { get; private set; } 

        public void Configure(ILogViewListener cfg) {
            if (cfg == null) {
                throw new ArgumentNullException("cfg");
            }
            // Configure may be called again with a new listener; the old subscription is removed
            // first so the view never receives the same messages from two listeners.
            if (Listener != null) {
                // Remove handler from existing one
                Listener.LogMessageReceived -= OnLogMessageReceived;
                // Release reference;
                Listener = null;
            }
            Listener = cfg;
            // Hook up event-handler
            Listener.LogMessageReceived += OnLogMessageReceived;
            //
            Listener.Name = (string)m_LoggerComboBox.SelectedItem;
            m_FilterTextBox.Text = Listener.FilterRegex;
            // The level combo box has no SelectedIndexChanged handler yet, so setting the
            // selection here changes no listener state and triggers no refresh.
            m_LevelComboBox.SelectedItem = Listener.FilterLevel;
            m_AutoSwitchCheckBox.Checked = Listener.AutoSwitch;
            m_AutoSwitchNoticeLabel.Visible = Listener.AutoSwitch;
            // Hook up listener only now!
            WireEventHandler();
        }

        /// <summary>
        /// Reads space-separated logger names and an optional default logger and expanded flag from
        /// the view part's configuration bag; keys that are absent leave the current state
        /// unchanged.
        /// </summary>
        public void Configure(IViewPart cfg) {
            if (cfg.ConfigurationBag.ContainsKey("logger")) {
                // Splitting on single spaces keeps empty entries, so two adjacent spaces add an
                // empty logger name to the combo box.
                foreach (string loggerName in cfg.ConfigurationBag["logger"].Split(new char[] { ' ' })) {
                    m_LoggerComboBox.Items.Add(loggerName);
                }
            }
            if (cfg.ConfigurationBag.ContainsKey("defaultLogger")) {
                // If the default logger is not among the items the selection stays unchanged. Once
                // the handlers are wired, a successful change updates the listener's name and
                // refreshes the display.
                m_LoggerComboBox.SelectedItem = cfg.ConfigurationBag["defaultLogger"];
            }
            bool isExpanded = false;
            if (cfg.ConfigurationBag.ContainsKey("expanded")) {
                // A value that does not parse as a boolean leaves the control area at its current
                // height.
                if (Boolean.TryParse(cfg.ConfigurationBag["expanded"], out isExpanded)) {
                    if (isExpanded) {
                        ExpandControls();
                    } else {
                        CompressControls();
                    }
                }
            }
        }


        private void ShowOrHideControls() {
            var isExpanded = IsControlAreaExpanded();
            // Toggles by comparing the current height against the expanded height captured in the
            // constructor; any height other than that value is treated as collapsed and expands on
            // the next click.
            m_ControlGroupBox.Height = isExpanded ? m_CollapsedHeight : m_ExpandedHeight;
            m_IconLabel.Image = isExpanded ? DefaultIcons.application_osx_terminal_arrow : DefaultIcons.application_osx_terminal;
        }

        private void CompressControls() {
            m_ControlGroupBox.Height = m_CollapsedHeight;
            m_IconLabel.Image = DefaultIcons.application_osx_terminal_arrow;
        }

        private void ExpandControls() {
            m_ControlGroupBox.Height = m_ExpandedHeight;
            m_IconLabel.Image = DefaultIcons.application_osx_terminal;
        }

        private bool IsControlAreaExpanded () {
            // Expanded means exactly the height captured at construction, so a group box resized
            // by the layout to any other height counts as collapsed.
            return m_ControlGroupBox.Height == m_ExpandedHeight;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // Unsubscribe so the listener, which can outlive this control, no longer keeps it
            // reachable or calls into it after disposal.
            if (Listener != null) {
                Listener.LogMessageReceived -= OnLogMessageReceived;
            }
            base.Dispose(disposing);
        }

        // Event called through a log appender.
        private void OnLogMessageReceived(object sender, LogEventArgs e) {
            // Garanties that a delegate is called always on the display thread
            if (this.InvokeRequired) {
                // Discard not valid log messages. The Invoke method should be called only here to
                // have all other current logging done, but ignore this kind of message.
                return;
            }

            // Add logger name to combobox
            if (!m_LoggerComboBox.Items.Contains(e.Name)) {
                // The logger combo box is sorted, so new logger names take their alphabetical
                // place rather than being appended at the end.
                m_LoggerComboBox.Items.Add(e.Name);
            }
            //
            if (Listener.AutoSwitch) {
                // Auto swicht logger and display text
                m_LoggerComboBox.SelectedItem = e.Name;
                // Setting SelectedItem already raises a refresh through the logger handler when
                // the name changes; this call still refreshes when the selection did not change.
                RefreshDisplay();
            } else {
                // Delegate responsibility to the listener instead to verify
                m_LogBox.AppendText(Listener.ComposeDisplayText(e));
                // The message is formatted against the current filters; messages that do not match
                // produce an empty string and append nothing.
                m_LogBox.ScrollToCaret();
            }
        }

        // Attach event handlers after all items are added to abases of an logger 
        // because otherwise some event handlers will be invoked for every 
        // addition of the items! Call this method at the end of the configure step.
        private void WireEventHandler() {
            // Click rather than CheckedChanged, so setting Checked from code in Configure does not
            // write back to the listener.
            m_AutoSwitchCheckBox.Click += OnAutoSwitchCheckBoxClick;
            m_LoggerComboBox.SelectedIndexChanged += OnLoggerComboBoxItemChanged;
            m_LevelComboBox.SelectedIndexChanged += OnLevelComboBoxItemChanged;
            m_FilterTextBox.Leave += OnFilterTextBoxFocusLeave;
            m_ClearButton.Click += OnClearButtonClick;
        }

        // Use click event instead clicked in order to get raised the event even
        // the click is made in the transparent areas.
        private void OnIconLabelClick(Object sender, EventArgs e) {
            ShowOrHideControls();
        }

        private void OnLoggerComboBoxItemChanged(object sender, EventArgs e) {
            // Check for combobox cleared event
            if (m_LoggerComboBox.SelectedIndex > -1) {
                Listener.Name = (string)m_LoggerComboBox.SelectedItem;
                // Show or hide message to user that he's trying to display
                // all messages of all logger. This would be very expensive ... 
                m_LiveLogAllNoticeLabel.Visible = Listener.Name == "*";
                // Update display according new logger filter
                RefreshDisplay();
            }
        }

        private void OnLevelComboBoxItemChanged(object sender, EventArgs e) {
            // Update level
            Listener.FilterLevel = (LogLevel)m_LevelComboBox.SelectedItem;
            // Update display according new level
            RefreshDisplay();
        }

        private void OnFilterTextBoxFocusLeave(object sender, EventArgs e) {
            // Check if text is every time different 
            if (m_FilterTextBox.Text != Listener.FilterRegex) {
                Listener.FilterRegex = m_FilterTextBox.Text;
                // Update display according new filter
                RefreshDisplay();
            }
        }

        private void OnClearButtonClick(object sender, EventArgs e) {
            // Only the listener's stored messages are removed; the logger names collected in the
            // combo box remain.
            Listener.Clear();
            // Update display because the messages were removed
            RefreshDisplay();
        }

        private void OnAutoSwitchCheckBoxClick(object sender, EventArgs e) {
            Listener.AutoSwitch = (m_AutoSwitchCheckBox.Checked);
            m_AutoSwitchNoticeLabel.Visible = m_AutoSwitchCheckBox.Checked;
            RefreshDisplay();
        }

        private void RefreshDisplay() {
            m_LogBox.SuspendLayout();
            // The whole text is rebuilt from every stored message, so its cost grows with the
            // number of messages kept since the last clear.
            m_LogBox.Text = Listener.DisplayText;
            m_LogBox.ScrollToCaret();
            m_LogBox.ResumeLayout();
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogView));
            this.m_ControlGroupBox = new GroupBox();
            this.m_IconLabel = new Label();
            this.m_LiveLogAllNoticeLabel = new Label();
            this.m_FilterTextBox = new TextBox();
            this.m_FilterLabel = new Label();
            this.m_LevelComboBox = new ComboBox();
            this.m_LevelLabel = new Label();
            this.m_LoggerComboBox = new ComboBox();
            this.m_LoggerLabel = new Label();
            this.m_AutoSwitchNoticeLabel = new Label();
            this.m_AutoSwitchCheckBox = new CheckBox();
            this.m_ClearButton = new Button();
            this.m_LogMessagesGroupBox = new GroupBox();
            this.m_LogBox = new TextBox();
            this.m_ToolTip = new ToolTip(this.components);
            this.m_ControlGroupBox.SuspendLayout();
            this.m_LogMessagesGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ControlGroupBox
            // 
            this.m_ControlGroupBox.Controls.Add(this.m_IconLabel);
            this.m_ControlGroupBox.Controls.Add(this.m_LiveLogAllNoticeLabel);
            this.m_ControlGroupBox.Controls.Add(this.m_FilterTextBox);
            this.m_ControlGroupBox.Controls.Add(this.m_FilterLabel);
            this.m_ControlGroupBox.Controls.Add(this.m_LevelComboBox);
            this.m_ControlGroupBox.Controls.Add(this.m_LevelLabel);
            this.m_ControlGroupBox.Controls.Add(this.m_LoggerComboBox);
            this.m_ControlGroupBox.Controls.Add(this.m_LoggerLabel);
            this.m_ControlGroupBox.Controls.Add(this.m_AutoSwitchNoticeLabel);
            this.m_ControlGroupBox.Controls.Add(this.m_AutoSwitchCheckBox);
            this.m_ControlGroupBox.Controls.Add(this.m_ClearButton);
            resources.ApplyResources(this.m_ControlGroupBox, "m_ControlGroupBox");
            this.m_ControlGroupBox.Name = "m_ControlGroupBox";
            this.m_ControlGroupBox.TabStop = false;
            // 
            // m_IconLabel
            // 
            resources.ApplyResources(this.m_IconLabel, "m_IconLabel");
            this.m_IconLabel.Name = "m_IconLabel";
            this.m_IconLabel.Click += new EventHandler(this.OnIconLabelClick);
            // 
            // m_LiveLogAllNoticeLabel
            // 
            this.m_LiveLogAllNoticeLabel.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            resources.ApplyResources(this.m_LiveLogAllNoticeLabel, "m_LiveLogAllNoticeLabel");
            this.m_LiveLogAllNoticeLabel.Name = "m_LiveLogAllNoticeLabel";
            // 
            // m_FilterTextBox
            // 
            resources.ApplyResources(this.m_FilterTextBox, "m_FilterTextBox");
            this.m_FilterTextBox.Name = "m_FilterTextBox";
            // 
            // m_FilterLabel
            // 
            resources.ApplyResources(this.m_FilterLabel, "m_FilterLabel");
            this.m_FilterLabel.Name = "m_FilterLabel";
            // 
            // m_LevelComboBox
            // 
            this.m_LevelComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_LevelComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.m_LevelComboBox, "m_LevelComboBox");
            this.m_LevelComboBox.Name = "m_LevelComboBox";
            // 
            // m_LevelLabel
            // 
            resources.ApplyResources(this.m_LevelLabel, "m_LevelLabel");
            this.m_LevelLabel.Name = "m_LevelLabel";
            // 
            // m_LoggerComboBox
            // 
            resources.ApplyResources(this.m_LoggerComboBox, "m_LoggerComboBox");
            this.m_LoggerComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_LoggerComboBox.FormattingEnabled = true;
            this.m_LoggerComboBox.Name = "m_LoggerComboBox";
            this.m_LoggerComboBox.Sorted = true;
            // 
            // m_LoggerLabel
            // 
            resources.ApplyResources(this.m_LoggerLabel, "m_LoggerLabel");
            this.m_LoggerLabel.Name = "m_LoggerLabel";
            // 
            // m_AutoSwitchNoticeLabel
            // 
            this.m_AutoSwitchNoticeLabel.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            resources.ApplyResources(this.m_AutoSwitchNoticeLabel, "m_AutoSwitchNoticeLabel");
            this.m_AutoSwitchNoticeLabel.Name = "m_AutoSwitchNoticeLabel";
            // 
            // m_AutoSwitchCheckBox
            // 
            resources.ApplyResources(this.m_AutoSwitchCheckBox, "m_AutoSwitchCheckBox");
            this.m_AutoSwitchCheckBox.Name = "m_AutoSwitchCheckBox";
            this.m_AutoSwitchCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_ClearButton
            // 
            resources.ApplyResources(this.m_ClearButton, "m_ClearButton");
            this.m_ClearButton.Name = "m_ClearButton";
            this.m_ClearButton.UseVisualStyleBackColor = true;
            // 
            // m_LogMessagesGroupBox
            // 
            resources.ApplyResources(this.m_LogMessagesGroupBox, "m_LogMessagesGroupBox");
            this.m_LogMessagesGroupBox.Controls.Add(this.m_LogBox);
            this.m_LogMessagesGroupBox.Name = "m_LogMessagesGroupBox";
            this.m_LogMessagesGroupBox.TabStop = false;
            // 
            // m_LogBox
            // 
            this.m_LogBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.m_LogBox, "m_LogBox");
            this.m_LogBox.Name = "m_LogBox";
            this.m_LogBox.ReadOnly = true;
            // 
            // LogView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_LogMessagesGroupBox);
            this.Controls.Add(this.m_ControlGroupBox);
            this.Name = "LogView";
            this.m_ControlGroupBox.ResumeLayout(false);
            this.m_ControlGroupBox.PerformLayout();
            this.m_LogMessagesGroupBox.ResumeLayout(false);
            this.m_LogMessagesGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
