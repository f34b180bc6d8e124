/*
 * Hosts an IDialogAware content control above a fixed row of standard buttons (OK, Cancel, Abort,
 * Retry, Yes, No, Ignore, Help), maps each button to a DecisionRequestResult, and reports the
 * chosen result from ShowModal or through the Closing and ButtonClicked events. Callers set
 * Content, Buttons, SelectedButton, Context and StartPosition, then call ShowModal or Show, which
 * run PrepareShow and Init to wire click handlers, apply button visibility, pick a cancel button,
 * set a minimum size and focus a control. OnFormClosing turns a missing decision into Cancel,
 * decides whether the close may proceed, and lets Closing subscribers veto it. When
 * ShowDoNotDisplayAgain is on, the last decision is stored in application settings under Context,
 * and later calls return it without showing the form. A help side panel with a HelpView is built
 * the first time help is expanded, registered with the help manager, and disposed on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;
using Ixvivex.UI.WinForms.UA.Help;
using Ixvivex.UI.WinForms.Utilities;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;
using Timer = System.Timers.Timer;

namespace Ixvivex.UI.WinForms.Dialogs
{
    public class Dialog : Form, ICustomizableDialog, INonModalDialog, IDialogInitialize
    {
        #region private members
        /// <summary>
        /// Defaults to a null-object provider so that Log works with the parameterless constructor;
        /// the four-argument constructor replaces it. The Log property builds its logger from this
        /// provider on first use and keeps that logger afterwards.
        /// </summary>
        private readonly ILogProvider m_LogProvider = new NullLogProvider();
        /// <summary>
        /// Null-object default until the IconResourceService setter replaces it. That setter also
        /// loads the help button image.
        /// </summary>
        private IIconResourceService m_IconResourceService = UI.Advanced.NullObjects.NullIconResourceService.Instance;

        private IDialogAware m_Content;
        private string m_Title;
        private ILog m_Log;
        /// <summary>
        /// Holds a single element with ButtonType's default value until Buttons is assigned, either
        /// directly or through SetButtonsFromPossibleDecisions.
        /// </summary>
        private ButtonType[] m_Buttons = new ButtonType[1];
        /// <summary>
        /// Maps each designer button to the result a click records.
        /// InitializeButtonResultCombination fills it, and Reconfigure can replace entries. Help
        /// maps to None, and AddButtonClickEventHandlers never attaches the auto-close handler to a
        /// button mapped to None.
        /// </summary>
        private readonly Dictionary<Button, DecisionRequestResult> m_ButtonResultCombination = new Dictionary<Button, DecisionRequestResult>();
        /// <summary>
        /// Serializes the Load, Closing and Elapsed handlers that start and stop the bring-to-front
        /// timer.
        /// </summary>
        private readonly object m_Lock = new object();
        private Timer m_BringToFrontTimer;
        /// <summary>
        /// Holds a null-object help manager until the HelpManager setter replaces it once.
        /// </summary>
        IHelpManager m_HelpManager = new UI.Advanced.NullObjects.NullHelpManager();
        
        #endregion

        #region Init
        /// <summary>
        /// LastHelpPanelWidth, StartPosition, the decision and AutomaticCloseOnButtonClick are
        /// plain values, so they can be set before InitializeComponent. ShowDoNotDisplayAgain, the
        /// button map and the collapsed help panel all touch designer controls, so they must come
        /// after it. The help panel starts collapsed and is opened only by ExpandHelpPanel.
        /// </summary>
        public Dialog()
        {
            LastHelpPanelWidth = 300;
            StartPosition = DialogStartPosition.CenterScreen;
            DecisionRequestResult = DecisionRequestResult.None;
            AutomaticCloseOnButtonClick = true;

            InitializeComponent();
            ShowDoNotDisplayAgain = false;
            InitializeKeyBinding();
            InitializeButtonResultCombination();
            splitContainerMain.Panel2Collapsed = true;
            Resizable = true;

            SetupBringToFrontTimer();
        }

        /// <summary>
        /// globalizationService is only checked for null here and is not stored. statusService and
        /// logProvider are later passed on to the HelpView. Assigning IconResourceService also
        /// loads the help button icon.
        /// </summary>
        public Dialog(IGlobalizationService globalizationService, IStatusService statusService, ILogProvider logProvider, IIconResourceService iconResourceService) : this()
        {
            if (globalizationService == null)
            {
                throw new ArgumentNullException("globalizationService");
            }

            StatusService = statusService;

            m_LogProvider = logProvider;

            IconResourceService = iconResourceService;
        }

        [OptionalDependency]
        public IHelpManager HelpManager
        {
            get { return m_HelpManager; }
            set 
            {
                if( m_HelpManager is UI.Advanced.NullObjects.NullHelpManager == false )
                {
                    throw new InvalidOperationException("Internal error: Help Manager of Dialog is meant to be initialized only once via IoC optional dependency.");
                }

                m_HelpManager = value; 
            }
        }

        /// <summary>
        /// Used only to build the HelpView in EnsureHelpViewInitialized.
        /// </summary>
        private IStatusService StatusService { get; set; }

        [OptionalDependency]
        private IIconResourceService IconResourceService
        {
            set
            {
                m_IconResourceService = value;

                Bitmap helpButtonIcon;
                if (m_IconResourceService.TryGetBitmap("defaulticons.help.png", out helpButtonIcon))
                {
                    helpButton.Image = helpButtonIcon;
                }

            }
            get { return m_IconResourceService; }
        }

        /// <summary>
        /// Stays null until EnsureHelpViewInitialized creates it. OnClosed disposes it and sets it
        /// back to null, so the next help expansion builds a new one.
        /// </summary>
        private HelpView HelpView
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing until the help panel has been expanded at least once, because HelpView is
        /// still null before that.
        /// </summary>
        protected void DisplayHelp( IHelpContext context )
        {
            if( HelpView != null)
            {
                HelpView.DisplayHelp(context);
            }
        }

        #endregion


        /// <summary>
        /// Configure(this) runs first so the content can adjust the dialog before sizing.
        /// ResizeContent then reads the control's own ClientSize before it is docked, because
        /// docking with Fill would resize the control to the panel. Any earlier content is removed
        /// from the panel. A null value fails at Configure.
        /// </summary>
        public IDialogAware Content
        {
            get
            {
                return m_Content;
            }
            set
            {
                m_Content = value;
                m_Content.Configure(this);

                var control = (Control)m_Content.Control;
                ResizeContent();
                panelContent.Controls.Clear();
                panelContent.Controls.Add(control);
                control.Dock = DockStyle.Fill;

                OnContentChanged(m_Content);
            }
        }

        /// <summary>
        /// Raised at the end of every Content assignment, after the new control has been docked.
        /// </summary>
        public event EventHandler<DialogContentChangedArgs> DialogContentChanged;

        private void OnContentChanged(IDialogAware dialogAware)
        {
            if (DialogContentChanged != null)
            {
                DialogContentChanged(this, new DialogContentChangedArgs(dialogAware));
            }
        }

        /// <summary>
        /// Read only in Init. When true, the content is focused; otherwise
        /// FocusControlWithLowestTabIndex picks a direct child of the form.
        /// </summary>
        public bool FocusContentControl { get; set; }

        /// <summary>
        /// Sizes the form around the undocked content control. Example: a 400x300 control, help
        /// panel hidden, form Margin 3 on each side: Margin.Size is 6x6, so horizontalPadding is 12
        /// and verticalPadding is 12, giving ContentSize 412x312. The ContentSize setter then adds
        /// panelButtons.Height to the client height. A non-zero MinimumSizeBackup also stops Init
        /// from computing its button-width minimum.
        /// </summary>
        protected void ResizeContent()
        {
            var control = (Control) Content.Control;

            var additionalWidth = panelHelpContent.Visible ? panelHelpContent.Width : 0;
            var horizontalPadding = additionalWidth + Margin.Size.Width*2;
            var verticalPadding = Margin.Size.Height*2;
            ContentSize = new Size(control.ClientSize.Width + horizontalPadding, control.ClientSize.Height + verticalPadding);

            // This branch applies only when the control declares a non-empty MinimumSize that is
            // wider than the form's current minimum. The form minimum becomes the control minimum
            // plus padding, the button panel height, twice its vertical margin, and a further 20.
            if (control.MinimumSize != new Size() && control.MinimumSize.Width > MinimumSize.Width)
            {
                MinimumSizeBackup = new Size(control.MinimumSize.Width + horizontalPadding, control.MinimumSize.Height + verticalPadding + panelButtons.Height + 2*(panelButtons.Margin.Size.Height) + 20);
                MinimumSize = MinimumSizeBackup;
            }
            else
            {
                // Otherwise the current content size becomes the minimum, so the dialog cannot
                // shrink below its initial layout.
                MinimumSizeBackup = new Size(control.ClientSize.Width + horizontalPadding, control.ClientSize.Height + verticalPadding + ButtonsTableLayoutPanel.Height + 2 * (ButtonsTableLayoutPanel.Margin.Size.Height));
                MinimumSize = MinimumSizeBackup;
            }
        }

        /// <summary>
        /// Init translates this value into Form.StartPosition. Changing it after the dialog is
        /// shown has no effect until the next Show or ShowModal.
        /// </summary>
        public DialogStartPosition StartPosition { get; set; }

        /// <summary>
        /// AddButtonClickEventHandlers reads this only during Init, while OnFormClosing reads it on
        /// every close attempt. Changing it after Init therefore affects the closing check but not
        /// which buttons close the dialog.
        /// </summary>
        public bool AutomaticCloseOnButtonClick { get; set; }

        /// <summary>
        /// Also sets the window Text, which the bring-to-front timer uses to find the window.
        /// </summary>
        public string Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                Text = m_Title;
            }
        }

        /// <summary>
        /// Keeps every button whose mapped result is in the set. Example: default Yes with possible
        /// {Yes, No} shows the No and Yes buttons and selects Yes. Including None adds Help, since
        /// Help maps to None. Duplicate decisions collapse in the HashSet. If several buttons were
        /// remapped to the same default result, the last one enumerated becomes selected. A default
        /// outside the set throws before anything changes.
        /// </summary>
        public void SetButtonsFromPossibleDecisions(DecisionRequestResult defaultDecision, IEnumerable<DecisionRequestResult> possibleDecisions)
        {
            var possibleDecisionsSet = new HashSet<DecisionRequestResult>(possibleDecisions);

            if( !possibleDecisionsSet.Contains(defaultDecision) )
            {
                throw new ArgumentException("Default decision not contained in possible decisions.", "defaultDecision");
            }

            List<ButtonType> buttonTypes = new List<ButtonType>();

            ButtonType? selectedButtonType = null;

            foreach (var keyValuePair in ButtonResultCombination)
            {
                if (possibleDecisionsSet.Contains(keyValuePair.Value))
                {
                    buttonTypes.Add(GetButtonTypeFromButton(keyValuePair.Key));

                    if( keyValuePair.Value == defaultDecision )
                    {
                        selectedButtonType = GetButtonTypeFromButton(keyValuePair.Key);
                    }
                }
            }

            if (selectedButtonType.HasValue)
            {
                SelectedButton = selectedButtonType.Value;
            }


            Buttons = buttonTypes.ToArray();
        }

        /// <summary>
        /// The setter applies visibility immediately through UpdateButtonStates, and Init applies
        /// it again. An empty array hides the whole button row.
        /// </summary>
        public ButtonType[] Buttons
        {
            get { return m_Buttons; }
            set
            {
                m_Buttons = value;
                UpdateButtonStates();
            }
        }

        /// <summary>
        /// Takes effect only when Buttons is applied next (setter or Init), and only if this type
        /// is listed in Buttons.
        /// </summary>
        public ButtonType SelectedButton { get; set; }

        /// <summary>
        /// Set by button clicks, by Close(result), or to Cancel by OnFormClosing. ResetDecision and
        /// a cancelled Closing event put it back to None.
        /// </summary>
        public DecisionRequestResult DecisionRequestResult { get; private set; }

        /// <summary>
        /// Key for the do-not-display-again store, and prefix of the help context ids built in
        /// ConfigureHelpContexts.
        /// </summary>
        public string Context { get; set; }
        public string Id { get; set; }

        /// <summary>
        /// Counts every entry of Buttons made visible by the last UpdateButtonStates, duplicates
        /// included. DisableAllButtons passes false, so it adds nothing.
        /// </summary>
        private int ButtonVisibleCounter { get; set; }
        /// <summary>
        /// The default Size means no minimum has been computed yet; Init checks for that.
        /// </summary>
        private Size MinimumSizeBackup { get; set; }

        private Dictionary<Button, DecisionRequestResult> ButtonResultCombination
        {
            get { return m_ButtonResultCombination; }
        }

        /// <summary>
        /// Width added by ExpandHelpPanel. CollapseHelpPanel overwrites it, so the help panel
        /// reopens at the width it had when it was last collapsed.
        /// </summary>
        private int LastHelpPanelWidth { get; set; }

        /// <summary>
        /// The getter reads the checkbox. The setter writes the store: true stores the current
        /// DecisionRequestResult under Context, false removes Context. Because of this the decision
        /// must already be final when the setter runs, as it is in OnClosed. Settings are saved on
        /// every assignment.
        /// </summary>
        public bool DoNotDisplayAgain
        {
            get { return doNotDisplayAgainCheckBox.Checked; }
            set
            {
                if (Properties.Settings.Default.DoNotDisplayAgain == null)
                {
                    Properties.Settings.Default.DoNotDisplayAgain = new DoNotShowAgainSettings();
                }
                if (value)
                {
                    Properties.Settings.Default.DoNotDisplayAgain.Settings.Add(Context, DecisionRequestResult);
                }
                else
                {
                    Properties.Settings.Default.DoNotDisplayAgain.Settings.Remove(Context);
                }

                Properties.Settings.Default.Save();
                doNotDisplayAgainCheckBox.Checked = value;
            }
        }

        public bool Resizable
        {
            get { return FormBorderStyle == FormBorderStyle.Sizable; }
            set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog; }
        }

        public bool ShowControlBox
        {
            get { return ControlBox; }
            set { ControlBox = value; }
        }

        /// <summary>
        /// Also controls whether NeedToShowModalDialog consults the saved decisions and whether
        /// OnClosed writes them. The splitter line gives the fixed lower panel room for the buttons
        /// plus the checkbox. Example: container height 200, checkbox 20, button table 30, splitter
        /// width 4: SplitterDistance = 200 - 20 - 30 - 4 = 146, leaving 50 below the splitter.
        /// </summary>
        public bool ShowDoNotDisplayAgain
        {
            get { return m_ShowDoNotDisplayAgain; }
            set
            {
                m_ShowDoNotDisplayAgain = value;
                panelDoNotDisplayAgainCheckBox.Visible = value;
                panelDoNotDisplayAgainCheckBox.Height = value ? 20 : 0;

                splitContainerMainContent.SplitterDistance = splitContainerMainContent.Height - (value ? panelDoNotDisplayAgainCheckBox.Height : 0) - ButtonsTableLayoutPanel.Height - splitContainerMainContent.SplitterWidth;

            }
        }


        /// <summary>
        /// Retries every 200 ms to bring the window, found by its Text, to the front, until the
        /// helper reports success. SynchronizingObject is set on Load so that Elapsed runs on the
        /// UI thread. Each tick stops the timer before trying, so attempts never overlap. The
        /// Closing used here is this class's own event, raised from RaiseClosing, so the timer
        /// stops only when a close passes the check in OnFormClosing. Because this handler is
        /// always attached, RaiseClosing always finds a subscriber.
        /// </summary>
        private void SetupBringToFrontTimer()
        {
            m_BringToFrontTimer = new Timer(200);
            Load += (sender, args) =>
            {
                lock ( m_Lock )
                {
                    m_BringToFrontTimer.SynchronizingObject = this;
                    m_BringToFrontTimer.Start();
                }};
            Closing += (sender, args) =>
            {
                lock ( m_Lock )
                {
                    m_BringToFrontTimer.Stop(); 
                }};
            m_BringToFrontTimer.Elapsed += (sender, args) =>
            {
                lock ( m_Lock )
                {
                    m_BringToFrontTimer.Stop();

                    if ( BringDialogToFrontHelper.BringToFront(Text) == false )
                    {
                        m_BringToFrontTimer.Start();
                    }
                }};
        }

        #region Helper

        /// <summary>
        /// KeyPreview lets the form see Escape before the focused child control handles it.
        /// </summary>
        private void InitializeKeyBinding()
        {
            KeyPreview = true;
            KeyDown += OnDialogKeyDown;
        }

        public void ResetDecision()
        {
            DecisionRequestResult = DecisionRequestResult.None;
        }

        /// <summary>
        /// All eight designer buttons are mapped. Help gets None, so clicking it never records a
        /// decision other than None and never closes the dialog.
        /// </summary>
        private void InitializeButtonResultCombination()
        {
            ButtonResultCombination.Add(okButton, DecisionRequestResult.OK);
            ButtonResultCombination.Add(cancelButton, DecisionRequestResult.Cancel);
            ButtonResultCombination.Add(abortButton, DecisionRequestResult.Abort);
            ButtonResultCombination.Add(ignoreButton, DecisionRequestResult.Ignore);
            ButtonResultCombination.Add(noButton, DecisionRequestResult.No);
            ButtonResultCombination.Add(retryButton, DecisionRequestResult.Retry);
            ButtonResultCombination.Add(yesButton, DecisionRequestResult.Yes);
            ButtonResultCombination.Add(helpButton, DecisionRequestResult.None);
        }

        /// <summary>
        /// Runs through initial setup of the dialog.
        /// </summary>
        private void Init()
        {
            // An unmapped value throws here, before any handlers are wired or the form is shown.
            switch (StartPosition)
            {
                case DialogStartPosition.CenterParent:
                    base.StartPosition = FormStartPosition.CenterParent;
                    break;
                case DialogStartPosition.WindowsDefaultBounds:
                    base.StartPosition = FormStartPosition.WindowsDefaultBounds;
                    break;
                case DialogStartPosition.WindowsDefaultLocation:
                    base.StartPosition = FormStartPosition.WindowsDefaultLocation;
                    break;
                case DialogStartPosition.CenterScreen:
                    base.StartPosition = FormStartPosition.CenterScreen;
                    break;
                case DialogStartPosition.Manual:
                    base.StartPosition = FormStartPosition.Manual;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }


            // Runs on every Show and ShowModal. The handler method removes its own subscriptions
            // before adding new ones, so repeated shows do not stack click handlers.
            AddButtonClickEventHandlers();
            UpdateButtonStates();

            // The help panel opens on show only when Help is among the buttons and the user
            // setting asks for it.
            if (Buttons.Contains(ButtonType.Help) && Properties.Settings.Default.ShowHelpForDialogsOnOpenDialog)
            {
                ExpandHelpPanel();
            }
            
            // Applies only when ResizeContent never ran, for example because no Content was set.
            // Example: Buttons {OK, Cancel} gives a counter of 2, so the minimum width is 2*81+6 =
            // 168. A height of 0 leaves the height unconstrained.
            if( MinimumSizeBackup == default(Size) )
            {
                var minimumWidth = ((ButtonVisibleCounter)*81) + 6;
                MinimumSizeBackup = new Size(minimumWidth, 0);
                MinimumSize = MinimumSizeBackup;
            }

            if (FocusContentControl)
            {
                var control = m_Content as Control;
                if (control != null)
                {
                    control.Focus();
                    control.Select();
                }
            }
            else
            {
                FocusControlWithLowestTabIndex();
            }

            // The designer sets this to false; it becomes true only when the dialog is actually
            // shown.
            ShowInTaskbar = true;
        }

        /// <summary>
        /// Reads the current cancel button first, so that SetCancelButton can keep it if it is
        /// still listed. Every button is then hidden, and only the listed ones are shown again. An
        /// empty Buttons array hides the button table and removes the content padding.
        /// </summary>
        private void UpdateButtonStates()
        {
            ButtonVisibleCounter = 0;
            if (Buttons.GetLength(0) == 0)
            {
                ButtonsTableLayoutPanel.Visible = false;
                panelContent.Padding = Padding.Empty;
            }

            ButtonType? cancelButtonType = GetCurrentCancelButtontType();

            DisableAllButtons();

            UpdateButtonStateAndSelected();

            SetCancelButton(cancelButtonType);
        }

        /// <summary>
        /// Walks every ButtonType value. GetButtonFromType throws for any value that has no button.
        /// </summary>
        private void DisableAllButtons()
        {
            foreach (ButtonType buttonType in Enum.GetValues(typeof (ButtonType)))
            {
                UpdateButtonState(GetButtonFromType(buttonType), false);
            }
        }

        /// <summary>
        /// Returns null when CancelButton is null or is not one of the eight buttons.
        /// </summary>
        private ButtonType? GetCurrentCancelButtontType()
        {
            ButtonType? cancelButtonType = null;

            foreach (ButtonType buttonType in Enum.GetValues(typeof (ButtonType)))
            {
                if (CancelButton == GetButtonFromType(buttonType))
                {
                    cancelButtonType = buttonType;
                }
            }
            return cancelButtonType;
        }

        /// <summary>
        /// The first loop makes each listed button visible. The selection is applied only if
        /// SelectedButton is among them; otherwise selection is left as it is.
        /// </summary>
        private void UpdateButtonStateAndSelected()
        {
            foreach (ButtonType buttonType in Buttons)
            {
                UpdateButtonState(GetButtonFromType(buttonType), true);
            }

            foreach (ButtonType buttonType in Buttons)
            {
                if (buttonType == SelectedButton)
                {
                    GetButtonFromType(SelectedButton).Select();
                }
            }
        }

        private void SetCancelButton(ButtonType? cancelButtonType)
        {
            // First handling is: At this point it is possible that the previous cancel button type is not available. As a dialog, I will
            // always want to have a possibility to cancel. Thus, I need to set a new cancel button.
            // Second handling is: Usually, a certain button is always 'the cancel button'. In most cases this will be the cancel button.
            if (cancelButtonType != null && Buttons.Contains(cancelButtonType.Value))
            {
                // The previous cancel button type is still available, so it stays the cancel button.
                return;
            }

            // otherwise find a new cancel button:
            var firstButtonTypeToUse = new[] {ButtonType.Cancel, ButtonType.No, ButtonType.Abort, ButtonType.OK}.Where(buttonType => Buttons.Contains(buttonType)).ToArray();
            // Example: Buttons {Yes, No} with Cancel as the previous cancel button gives the
            // candidates [No], so No becomes CancelButton. Buttons {Retry, Ignore} gives no
            // candidates, so the first listed button, Retry, is used.
            if (firstButtonTypeToUse.Any())
            {
                CancelButton = GetButtonFromType(firstButtonTypeToUse.First());
            }
            else if (Buttons.Any())
            {
                // Take the first available button
                CancelButton = GetButtonFromType(Buttons.First());
            }
            else
            {
                CancelButton = null;
            }
        }

        /// <summary>
        /// Form.Controls holds only direct children here, that is splitContainerMain and the
        /// HelpView once it exists. On a tie, the earlier control wins because the comparison is
        /// strict.
        /// </summary>
        private void FocusControlWithLowestTabIndex()
        {
            // Enumerate over all controls on the screen and find the one with 
            // the lowest TabIndex, then focus this control

            Control lowestTabControl = null;

            foreach (Control control in Controls)
            {
                if (lowestTabControl == null || control.TabIndex < lowestTabControl.TabIndex)
                    lowestTabControl = control;
            }

            if (lowestTabControl != null)
                lowestTabControl.Focus();
        }

        #endregion


        #region Events

        /// <summary>
        /// Records the mapped result and raises ButtonClicked with the clicked button as sender.
        /// The handler is copied to a local so that a concurrent unsubscribe cannot null it between
        /// the check and the call.
        /// </summary>
        private void OnButtonClicked(object sender, EventArgs e)
        {
            var eventHandler = ButtonClicked;

            var button = (Button)sender;

            DecisionRequestResult dialogResult;
            if (ButtonResultCombination.TryGetValue(button, out dialogResult))
            {
                DecisionRequestResult = dialogResult;

                if (eventHandler != null)
                {
                    var buttonType = GetButtonTypeFromButton(button);

                    eventHandler(sender, new DialogButtonClickedEventArgs(buttonType));
                }
            }
        }

        /// <summary>
        /// Reverse lookup by reference, matching GetButtonFromType. Any button other than the eight
        /// designer buttons throws.
        /// </summary>
        private ButtonType GetButtonTypeFromButton(Button button)
        {
            ButtonType dialogResult;
            if (button == okButton)
            {
                dialogResult = ButtonType.OK;
            }
            else if (button == cancelButton)
            {
                dialogResult = ButtonType.Cancel;
            }
            else if (button == retryButton)
            {
                dialogResult = ButtonType.Retry;
            }
            else if (button == abortButton)
            {
                dialogResult = ButtonType.Abort;
            }
            else if (button == yesButton)
            {
                dialogResult = ButtonType.Yes;

            }
            else if (button == noButton)
            {
                dialogResult = ButtonType.No;
            }
            else if (button == helpButton)
            {
                dialogResult = ButtonType.Help;
            }
            else if (button == ignoreButton)
            {
                dialogResult = ButtonType.Ignore;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Unexpected dialog button type.");
            }
            return dialogResult;
        }

        /// <summary>
        /// Only direct children of the table get handlers. helpButton sits inside panelHelpButton,
        /// so it keeps just its designer HelpButtonClick handler and raises no ButtonClicked. The
        /// auto-close handler goes only to buttons mapped to a result other than None, so a
        /// Reconfigure mapping to None keeps that button from closing the dialog.
        /// </summary>
        private void AddButtonClickEventHandlers()
        {
            foreach (var item in ButtonsTableLayoutPanel.Controls)
            {
                var button = item as Button;
                if (button != null)
                {
                    button.Click -= OnButtonClicked;
                    button.Click -= CloseWithButtonClick;
                    button.Click += OnButtonClicked;
                    DecisionRequestResult dialogResult;
                    if (AutomaticCloseOnButtonClick && ButtonResultCombination.TryGetValue(button, out dialogResult) && dialogResult != DecisionRequestResult.None)
                    {
                        button.Click += CloseWithButtonClick;
                    }
                }
            }
        }

        private void OnDialogKeyDown(object sender, KeyEventArgs e)
        {
            // Close Dialog if ESC is pressed
            if (e.KeyCode == Keys.Escape)
            {
                // Goes through IDialog.Close, so Escape closes the dialog even when
                // AutomaticCloseOnButtonClick is false. With no decision recorded, OnFormClosing
                // turns the result into Cancel.
                CloseDialog();
            }
        }

        private void CloseWithButtonClick(object sender, EventArgs e)
        {
            CloseDialog();
        }

        /// <summary>
        /// Set by intended closes, and never set back to false in this class. Once set, later close
        /// requests on the same instance also pass the OnFormClosing check.
        /// </summary>
        private bool DialogClosing { get; set; }

        private void CloseDialog()
        {
            ((IDialog)this).Close();
        }

        /// <summary>
        /// A plain Form.Close() call from outside does not set DialogClosing. Such a call passes
        /// the check only when a decision is still None or AutomaticCloseOnButtonClick is true.
        /// </summary>
        void IDialog.Close()
        {
            DialogClosing = true;
            base.Close();
        }

        /// <summary>
        /// Sets the result before closing so OnFormClosing sees a decision other than None, and
        /// marks the close as intended like IDialog.Close, so it is accepted even when
        /// AutomaticCloseOnButtonClick is false.
        /// </summary>
        public void Close(DecisionRequestResult result)
        {
            DecisionRequestResult = result;
            DialogClosing = true;
            base.Close();
        }

        /// <summary>
        /// Passes the incoming Cancel value so that subscribers can see an earlier veto. A
        /// subscriber's Cancel is then copied back. When the close is cancelled, the decision
        /// returns to None, and the next close attempt without a choice becomes Cancel again.
        /// </summary>
        private void RaiseClosing(object sender, FormClosingEventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Raising Dialog Closing event...");
            }

            var eventHandler = Closing;

            if (eventHandler != null)
            {
                var eventInstance = new DialogClosingEventArgs(DecisionRequestResult, e.Cancel);
                eventHandler(sender, eventInstance);
                e.Cancel = eventInstance.Cancel;

                if (e.Cancel)
                {
                    ResetDecision();
                }
            }
        }

        /// <summary>
        /// Example: AutomaticCloseOnButtonClick is false and a click has recorded OK without
        /// closing. Pressing the window's close box then finds OK (not None) and DialogClosing
        /// false, so the close is refused and the dialog stays open.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Dialog::OnFormClosing");
                Log.DebugFormat(CultureInfo.InvariantCulture, "AutomaticCloseOnButtonClick = {0}; DialogClosing = {1}", AutomaticCloseOnButtonClick, DialogClosing);
            }

            if( DecisionRequestResult == DecisionRequestResult.None )
            {
                DialogClosing = true;
                DecisionRequestResult = DecisionRequestResult.Cancel;
            }

            // When AutomaticCloseOnButtonClick is false, only closes routed through IDialog.Close
            // or Close(result), or a close with no decision get past this check. Any other close
            // request is refused by setting e.Cancel.
            if ( AutomaticCloseOnButtonClick || DialogClosing)
            {
                RaiseClosing(this, e);
                if (!e.Cancel)
                {
                    if ( Log.IsDebugEnabled )
                    {
                        Log.Debug("\tNot canceled, so continuing closing Dialog Form...");
                    }

                    // Help contexts are unregistered, and Closed is subscribed, before
                    // base.OnFormClosing raises the standard FormClosing event.
                    HelpManager.UnregisterHelpContexts(this);

                    Closed += OnDialogClosed;
                    base.OnFormClosing(e);

                }
                else if ( Log.IsDebugEnabled )
                {
                    Log.Debug("\tDialog Form Closing was canceled.");
                }
            }
            else
            {
                e.Cancel = true;

                if ( Log.IsDebugEnabled )
                {
                    Log.Debug("Not closing Dialog form.");
                }
            }
        }

        private void OnDialogClosed(object sender, EventArgs e)
        {
            if ( Log.IsDebugEnabled )
            {
                Log.Debug("Dialog Form closed.");
            }
        }

        #endregion

        /// <summary>
        /// The switch covers all eight buttons; any other value throws.
        /// </summary>
        public Button GetButtonFromType(ButtonType buttonType)
        {
            switch (buttonType)
            {
                case ButtonType.Abort:
                    return abortButton;
                case ButtonType.Cancel:
                    return cancelButton;
                case ButtonType.Help:
                    return helpButton;
                case ButtonType.Ignore:
                    return ignoreButton;
                case ButtonType.No:
                    return noButton;
                case ButtonType.OK:
                    return okButton;
                case ButtonType.Retry:
                    return retryButton;
                case ButtonType.Yes:
                    return yesButton;
                default:
                    throw new ArgumentOutOfRangeException("buttonType");
            }
        }

        /// <summary>
        /// Visibility and Enabled are set together. Only enabling increments the counter that Init
        /// uses for the minimum width.
        /// </summary>
        private void UpdateButtonState(Button btn, bool enabled)
        {
            btn.Visible = enabled;
            btn.Enabled = enabled;

            if (enabled)
            {
                ButtonVisibleCounter++;
            }
        }

        public DecisionRequestResult ShowModal()
        {
            return ShowModal(null);
        }

        /// <summary>
        /// Runs through initial setup that is always needed before showing any kind of dialog.
        /// </summary>
        private object PrepareShow(object ownerOrNull)
        {
            // Init runs before the owner lookup, so the button and start-position setup happens
            // even when no owner is found.
            Init();

            if (Equals(ownerOrNull, null))
            {
                // We are trying to retrieve the main window (If any) now, because we want our dialogs to be 
                // centered over the main window.
                var processHandle = Process.GetCurrentProcess().MainWindowHandle;

                // Control.FromHandle returns the control for the handle if it belongs to this
                // process. The cast leaves the owner null unless that control is a Form.
                if (processHandle != IntPtr.Zero)
                {
                    ownerOrNull = Control.FromHandle(processHandle) as Form;
                }
            }

            return ownerOrNull;
        }

        /// <summary>
        /// A stored do-not-display-again decision is returned without showing the form or running
        /// Init. The answer always comes from DecisionRequestResult, not from ShowDialog's return
        /// value. When ShowDialog returns Cancel and the helper reports that the owner needs
        /// bringing to the front, the owner is restored and the dialog is shown once more.
        /// </summary>
        public DecisionRequestResult ShowModal(object ownerOrNull)
        {
            DecisionRequestResult savedDecisionRequestResult;
            if (!NeedToShowModalDialog(out savedDecisionRequestResult))
            {
                return savedDecisionRequestResult;
            }
            ownerOrNull = PrepareShow(ownerOrNull);

            var ownerForm = ownerOrNull as Form;
            if (ownerForm != null)
            {
                Icon = ownerForm.Icon;
            }

            if (ShowDialog((IWin32Window) ownerOrNull) == System.Windows.Forms.DialogResult.Cancel && ownerForm != null && BringDialogToFrontHelper.NeedToBringToFront(ownerForm))
            {
                BringDialogToFrontHelper.RestoreAndBringToFrontWithDoEvents(ownerForm);
                ShowDialog((IWin32Window) ownerOrNull);
            }
            return DecisionRequestResult;
        }

        public void Show()
        {
            Show(null);
        }

        /// <summary>
        /// Returns immediately after showing; the result arrives through the Closing or
        /// ButtonClicked events. Nothing is shown when a decision is stored for Context.
        /// </summary>
        public void Show(object ownerOrNull)
        {
            if (NeedToShowDialog())
            {
                ownerOrNull = PrepareShow(ownerOrNull);

                base.Show((IWin32Window)ownerOrNull);
            }
        }

        /// <summary>
        /// Consults the store only when ShowDoNotDisplayAgain is true. A missing store object is
        /// created here but not saved. On every path where the dialog must be shown, the output is
        /// None.
        /// </summary>
        private bool NeedToShowModalDialog(out DecisionRequestResult savedDecisionRequestResult)
        {
            if (ShowDoNotDisplayAgain)
            {
                if (Properties.Settings.Default.DoNotDisplayAgain == null)
                {
                    Properties.Settings.Default.DoNotDisplayAgain = new DoNotShowAgainSettings();
                }

                if (Properties.Settings.Default.DoNotDisplayAgain.Settings.TryGetValue(Context, out savedDecisionRequestResult))
                {
                    return false;
                }
            }
            savedDecisionRequestResult = DecisionRequestResult.None;
            return true;
        }

        private bool NeedToShowDialog()
        {
            DecisionRequestResult savedDecisionRequestResult;
            return NeedToShowModalDialog(out savedDecisionRequestResult);
        }

        /// <summary>
        /// Changes the caption and the recorded result, but not visibility. Handlers attached in
        /// Init read the new mapping on the next click, but whether the button auto-closes is
        /// decided only at the next Init. An empty or null caption throws before anything changes.
        /// </summary>
        public void Reconfigure(ButtonType buttonType, string caption, DecisionRequestResult result)
        {
            if (string.IsNullOrEmpty(caption))
            {
                throw new StringArgumentException("caption");
            }

            Button button = GetButtonFromType(buttonType);
            button.Text = caption;
            ButtonResultCombination.Remove(button);
            ButtonResultCombination.Add(button, result);
        }

        /// <summary>
        /// Affects only Enabled, so the buttons stay visible. Applying Buttons again, through the
        /// setter or Init, re-enables every listed button.
        /// </summary>
        public void DisableButtons(params ButtonType[] buttons)
        {
            foreach (var buttonType in buttons)
            {
                GetButtonFromType(buttonType).Enabled = false;
            }
        }

        /// <summary>
        /// Throws for the first type that is not listed in Buttons. Types earlier in the same call
        /// stay enabled.
        /// </summary>
        public void EnableButtons(params ButtonType[] buttons)
        {
            foreach (var buttonType in buttons)
            {
                if (Buttons.Contains(buttonType))
                {
                    GetButtonFromType(buttonType).Enabled = true;
                }
                else
                {
                    throw new InvalidOperationException(string.Format("Trying to enable the ButtonType '{0}' failed, because this ButtonType is not declared on Dialog '{1}'.", buttonType, this));
                }
            }
        }

        public bool IsButtonEnabled(ButtonType button)
        {
            return GetButtonFromType(button).Enabled;
        }

        /// <summary>
        /// The client area minus the button panel height. Example: ClientSize 412x362 with
        /// panelButtons 50 high gives 412x312, and setting 412x312 restores that ClientSize.
        /// </summary>
        public Size ContentSize
        {
            get { return new Size(ClientSize.Width, ClientSize.Height - panelButtons.Height); }
            set { ClientSize = new Size(value.Width, value.Height + panelButtons.Height); }
        }

        public event EventHandler<DialogClosingEventArgs> Closing;

        public event EventHandler<DialogButtonClickedEventArgs> ButtonClicked;

        /// <summary>
        /// The logger is created on first access for the runtime type, so subclasses log under
        /// their own type.
        /// </summary>
        protected ILog Log
        {
            get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(GetType())); }
        }

        private bool m_ShowDoNotDisplayAgain;
        private IContainer components;
        protected TableLayoutPanel ButtonsTableLayoutPanel;
        private Button okButton;
        private Button yesButton;
        private Button noButton;
        private Button ignoreButton;
        private Button cancelButton;
        private Button helpButton;
        private Button abortButton;
        private Button retryButton;
        private Panel panelHelpButtons;
        private Panel panelHelpButton;
        protected Panel panelContent;
        protected SplitContainer splitContainerMain;
        private Panel panelHelpContent;
        private Panel panelDoNotDisplayAgainCheckBox;
        private CheckBox doNotDisplayAgainCheckBox;
        private SplitContainer splitContainerMainContent;
        protected Panel panelButtons;

        /// <summary>
        /// Returns early once HelpView exists. HelpView is assigned before ConfigureHelpContexts
        /// runs, so that method's own call back into this one returns immediately instead of
        /// recursing. The view is added to the form's controls and its Widget to the help panel;
        /// the dynamic help context is then activated with this dialog as the focused widget.
        /// </summary>
        private void EnsureHelpViewInitialized() 
        {
            if( null != HelpView)
            {
                return;
            }
            
            HelpView = new HelpView(IconResourceService, StatusService, m_LogProvider, null); // HelpView outside of IoC, thus no IHelpManager injected.
            Controls.Add(HelpView);
            panelHelpContent.Controls.Add(HelpView.Widget);

            HelpView.Widget.Dock = DockStyle.Fill;

            ConfigureHelpContexts();

            HelpManager.Activate("ixvivex.ui.workbench.dynamicHelpContextType", new IParameter[] { new Parameter("HelpFocusedWidget", this) });
        }

        /// <summary>
        /// Example: SplitterDistance 420 and a container margin of 3 on each side (6 wide) give a
        /// new form width of 420 + 6 + 10 = 436. The current help width is saved first. The
        /// splitter is reset after ResumeLayout so that the content keeps its previous width.
        /// </summary>
        private void CollapseHelpPanel()
        {
            var verticalSplitterPosition = splitContainerMain.SplitterDistance;
            var oldWidth = splitContainerMain.Panel1.Width;

            SuspendLayout();
            if (IsHelpVisible)
            {
                LastHelpPanelWidth = splitContainerMain.Panel2.Width;
                var newWidth = verticalSplitterPosition + splitContainerMain.Margin.Size.Width + 10;
                Size = new Size(newWidth, Size.Height);
                splitContainerMain.Panel2Collapsed = true;
            }
            ResumeLayout();
            splitContainerMain.SplitterDistance = oldWidth;
        }

        /// <summary>
        /// EnsureHelpViewInitialized runs before the panel is shown, so the view exists when it
        /// appears. Example: a form width of 436 with LastHelpPanelWidth 300 grows to 736.
        /// Resetting the splitter to the old Panel1 width gives all the added width to the help
        /// panel.
        /// </summary>
        protected void ExpandHelpPanel()
        {
            var oldWidth = splitContainerMain.Panel1.Width;

            SuspendLayout();
            EnsureHelpViewInitialized();
            if (!IsHelpVisible)
            {
                var newWidth = Size.Width + LastHelpPanelWidth;
                Size = new Size(newWidth, Size.Height);
                splitContainerMain.Panel2Collapsed = false;
            }
            ResumeLayout();
            splitContainerMain.SplitterDistance = oldWidth;
        }

        /// <summary>
        /// Toggles the help panel according to whether Panel2 is currently collapsed.
        /// </summary>
        protected virtual void HelpButtonClick(object sender, EventArgs e)
        {
            if (IsHelpVisible)
            {
                CollapseHelpPanel();
            }
            else
            {
                ExpandHelpPanel();
            }
        }

        /// <summary>
        /// Example: Context "x" gives the ids "x.f1", "x.dynamic" and "x.helpDisplay"; a null
        /// Context gives ".f1" and so on. A display is registered only for contexts the manager
        /// returned. Both contexts share one display id and the same HelpView. Overrides are called
        /// from EnsureHelpViewInitialized while it builds the view.
        /// </summary>
        protected virtual void ConfigureHelpContexts()
        {
            string f1ContextId = Context + ".f1";
            string dynamicContextId = Context + ".dynamic";
            string helpDisplayId = Context + ".helpDisplay";

            var f1Context = HelpManager.ConfigureHelpContext(this, f1ContextId, "ixvivex.ui.workbench.f1HelpContextType");
            var dynamicContext = HelpManager.ConfigureHelpContext(this, dynamicContextId, "ixvivex.ui.workbench.dynamicHelpContextType");

            EnsureHelpViewInitialized();

            if (f1Context != null)
            {
                HelpManager.RegisterHelpDisplay(new RegisterHelpDisplayRequest(
                                                    f1ContextId,
                                                    "ixvivex.ui.ua.help.presenters.helpDisplays",
                                                    helpDisplayId,
                                                    HelpView));
            }

            if (dynamicContext != null)
            {
                HelpManager.RegisterHelpDisplay(new RegisterHelpDisplayRequest(
                                                    dynamicContextId,
                                                    "ixvivex.ui.ua.help.presenters.helpDisplays",
                                                    helpDisplayId,
                                                    HelpView));
            }
        }


        public bool IsHelpVisible
        {
            get { return !splitContainerMain.Panel2Collapsed; }
        }

        protected override void OnClosed(EventArgs e)
        {
            // The DoNotDisplayAgain setter stores the final decision when the box is checked and
            // removes it when unchecked, then saves the settings.
            if (ShowDoNotDisplayAgain)
            {
                DoNotDisplayAgain = doNotDisplayAgainCheckBox.Checked;
            }

            // Disposing and clearing HelpView means a later reopen builds a new view and registers
            // its help contexts again.
            if (HelpView != null)
            {
                Controls.Remove(HelpView);
                HelpView.Dispose();
                HelpView = null;
            }

            base.OnClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The form's disposal first detaches and disposes its controls: disposing the content
            // while still placed removes it from its container, which under Mono throws when the
            // content's controls await validation (e.g. after a click on Cancel).
            base.Dispose(disposing);
            // The content is disposed only on explicit disposal, and only when it implements
            // IDisposable.
            if (disposing && Content != null && Content is IDisposable )
            {
                ((IDisposable) Content).Dispose();
            }
        }

        /// <summary>
        /// Lays out the buttons in table columns 1 to 8, with Help in column 8 inside its own
        /// panel. CausesValidation is false on Cancel and on the surrounding containers, so
        /// clicking Cancel does not trigger validation of the content. AcceptButton makes Enter
        /// click OK.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (Dialog));
            this.ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelHelpButton = new System.Windows.Forms.Panel();
            this.helpButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.abortButton = new System.Windows.Forms.Button();
            this.retryButton = new System.Windows.Forms.Button();
            this.yesButton = new System.Windows.Forms.Button();
            this.noButton = new System.Windows.Forms.Button();
            this.ignoreButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panelContent = new System.Windows.Forms.Panel();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainerMainContent = new System.Windows.Forms.SplitContainer();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelDoNotDisplayAgainCheckBox = new System.Windows.Forms.Panel();
            this.doNotDisplayAgainCheckBox = new System.Windows.Forms.CheckBox();
            this.panelHelpContent = new System.Windows.Forms.Panel();
            this.panelHelpButtons = new System.Windows.Forms.Panel();
            this.ButtonsTableLayoutPanel.SuspendLayout();
            this.panelHelpButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.splitContainerMainContent)).BeginInit();
            this.splitContainerMainContent.Panel1.SuspendLayout();
            this.splitContainerMainContent.Panel2.SuspendLayout();
            this.splitContainerMainContent.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelDoNotDisplayAgainCheckBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonsTableLayoutPanel
            // 
            resources.ApplyResources(this.ButtonsTableLayoutPanel, "ButtonsTableLayoutPanel");
            this.ButtonsTableLayoutPanel.CausesValidation = false;
            this.ButtonsTableLayoutPanel.Controls.Add(this.panelHelpButton, 8, 0);
            this.ButtonsTableLayoutPanel.Controls.Add(this.okButton, 7, 0);
            this.ButtonsTableLayoutPanel.Controls.Add(this.abortButton, 6, 0);
            this.ButtonsTableLayoutPanel.Controls.Add(this.retryButton, 5, 0);
            this.ButtonsTableLayoutPanel.Controls.Add(this.yesButton, 4, 0);
            this.ButtonsTableLayoutPanel.Controls.Add(this.noButton, 3, 0);
            this.ButtonsTableLayoutPanel.Controls.Add(this.ignoreButton, 2, 0);
            this.ButtonsTableLayoutPanel.Controls.Add(this.cancelButton, 1, 0);
            this.ButtonsTableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.ButtonsTableLayoutPanel.Name = "ButtonsTableLayoutPanel";
            // 
            // panelHelpButton
            // 
            this.panelHelpButton.Controls.Add(this.helpButton);
            resources.ApplyResources(this.panelHelpButton, "panelHelpButton");
            this.panelHelpButton.Name = "panelHelpButton";
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.HelpButtonClick);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // abortButton
            // 
            resources.ApplyResources(this.abortButton, "abortButton");
            this.abortButton.Name = "abortButton";
            this.abortButton.UseVisualStyleBackColor = true;
            // 
            // retryButton
            // 
            resources.ApplyResources(this.retryButton, "retryButton");
            this.retryButton.Name = "retryButton";
            this.retryButton.UseVisualStyleBackColor = true;
            // 
            // yesButton
            // 
            resources.ApplyResources(this.yesButton, "yesButton");
            this.yesButton.Name = "yesButton";
            this.yesButton.UseVisualStyleBackColor = true;
            // 
            // noButton
            // 
            resources.ApplyResources(this.noButton, "noButton");
            this.noButton.Name = "noButton";
            this.noButton.UseVisualStyleBackColor = true;
            // 
            // ignoreButton
            // 
            resources.ApplyResources(this.ignoreButton, "ignoreButton");
            this.ignoreButton.Name = "ignoreButton";
            this.ignoreButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.CausesValidation = false;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.CausesValidation = false;
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.CausesValidation = false;
            this.splitContainerMain.Panel1.Controls.Add(this.splitContainerMainContent);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.panelHelpContent);
            this.splitContainerMain.Panel2.Controls.Add(this.panelHelpButtons);
            this.splitContainerMain.TabStop = false;
            // 
            // splitContainerMainContent
            // 
            this.splitContainerMainContent.CausesValidation = false;
            resources.ApplyResources(this.splitContainerMainContent, "splitContainerMainContent");
            this.splitContainerMainContent.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerMainContent.Name = "splitContainerMainContent";
            // 
            // splitContainerMainContent.Panel1
            // 
            this.splitContainerMainContent.Panel1.Controls.Add(this.panelContent);
            // 
            // splitContainerMainContent.Panel2
            // 
            this.splitContainerMainContent.Panel2.CausesValidation = false;
            this.splitContainerMainContent.Panel2.Controls.Add(this.panelButtons);
            this.splitContainerMainContent.TabStop = false;
            // 
            // panelButtons
            // 
            this.panelButtons.CausesValidation = false;
            this.panelButtons.Controls.Add(this.ButtonsTableLayoutPanel);
            this.panelButtons.Controls.Add(this.panelDoNotDisplayAgainCheckBox);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // panelDoNotDisplayAgainCheckBox
            // 
            this.panelDoNotDisplayAgainCheckBox.Controls.Add(this.doNotDisplayAgainCheckBox);
            resources.ApplyResources(this.panelDoNotDisplayAgainCheckBox, "panelDoNotDisplayAgainCheckBox");
            this.panelDoNotDisplayAgainCheckBox.Name = "panelDoNotDisplayAgainCheckBox";
            // 
            // doNotDisplayAgainCheckBox
            // 
            resources.ApplyResources(this.doNotDisplayAgainCheckBox, "doNotDisplayAgainCheckBox");
            this.doNotDisplayAgainCheckBox.Name = "doNotDisplayAgainCheckBox";
            this.doNotDisplayAgainCheckBox.UseVisualStyleBackColor = true;
            // 
            // panelHelpContent
            // 
            resources.ApplyResources(this.panelHelpContent, "panelHelpContent");
            this.panelHelpContent.Name = "panelHelpContent";
            // 
            // panelHelpButtons
            // 
            resources.ApplyResources(this.panelHelpButtons, "panelHelpButtons");
            this.panelHelpButtons.Name = "panelHelpButtons";
            // 
            // Dialog
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Dialog";
            this.ShowInTaskbar = false;
            this.ButtonsTableLayoutPanel.ResumeLayout(false);
            this.panelHelpButton.ResumeLayout(false);
            this.panelHelpButton.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerMainContent.Panel1.ResumeLayout(false);
            this.splitContainerMainContent.Panel1.PerformLayout();
            this.splitContainerMainContent.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (this.splitContainerMainContent)).EndInit();
            this.splitContainerMainContent.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.panelDoNotDisplayAgainCheckBox.ResumeLayout(false);
            this.panelDoNotDisplayAgainCheckBox.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// ShowModal overwrites this icon with the owner form's icon when the owner is a Form.
        /// </summary>
        Icon IDialogInitialize.Icon
        {
            set { Icon = value; }
        }
    }
}
