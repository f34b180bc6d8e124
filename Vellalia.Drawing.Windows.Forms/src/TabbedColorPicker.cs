/*
 * A user control for picking a color from three tabs: a circle picker on the Standard tab, a list
 * of known colors on the Named tab, and an optional custom list. A shared properties control below
 * the tabs holds alpha, name, hatch or dash style and line width. The RGB value being edited lives
 * in InternalColor, while alpha and styles live in netColorControl. Tab switches go through
 * tabControl_SelectedIndexChanged, whose CurrentColorListBox assignment tries to reselect the
 * current color in the newly shown list. ShowColor searches the visible lists and otherwise falls
 * back to the circle picker, and Apply writes the result back into an IColor. Tab order requests
 * made before load are stored and replayed in OnLoad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Vellalia.Drawing.Windows.Forms
{
    /// <summary>
    /// Implements INotifyPropertyChanged only to report "SelectedColor" when the Standard tab is
    /// entered or the custom list selection changes.
    /// </summary>
    public class TabbedColorPicker : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by every ShowColor call and replayed in OnLoad, so a color shown before load is
        /// searched again once the final tab set is known.
        /// </summary>
        private IColor m_ColorToShowOnLoad;
        /// <summary>
        /// Becomes true in OnLoad. Before that, SetTabPageIndex only records requests instead of
        /// moving pages.
        /// </summary>
        private bool m_Initialized;
        /// <summary>
        /// True while the web list's DataSource is replaced, so webColorListBox_SelectionChanged
        /// ignores the selection events that the reload causes.
        /// </summary>
        private bool m_InitializingAvailableColors;
        /// <summary>
        /// List box of the list tab now shown. It is null on the Standard tab, which
        /// IsColorSelected treats as "selected".
        /// </summary>
        private ColorListBox m_CurrentColorListBox;
        private const string PropertyNameSelectedColor = "SelectedColor";
        /// <summary>
        /// Not changed after this initializer. It is passed to both previews and written into pens
        /// by Apply.
        /// </summary>
        private DashCap m_DashCap = DashCap.Round;
        private bool m_TransparentColorSupport = true;
        private TabbedColorPickerTabPage m_CurrentTabPage;

        /// <summary>
        /// Tab index requests made before load, one per page, so a later request for the same page
        /// replaces an earlier one.
        /// </summary>
        private readonly Dictionary<TabbedColorPickerTabPage, int> m_TabPageIndexByPage =
            new Dictionary<TabbedColorPickerTabPage, int>();

        /// <summary>
        /// Cleared in OnLoad while the custom tab is renamed or removed, because that can change
        /// the selected tab and the web list selection without user action.
        /// </summary>
        private bool m_ChangedTabPageByUser = true;

        /// <summary>
        /// Maps each enum value to its page, with Named mapped to tabPageWeb. It is used to select
        /// tabs and to find which enum value a list's parent page belongs to.
        /// </summary>
        private readonly Dictionary<TabbedColorPickerTabPage, TabPage> m_TabPageByTabbedColorPickerTabPage =
            new Dictionary<TabbedColorPickerTabPage, TabPage>();

        /// <summary>
        /// Filling the page map before anything selects a tab matters, because the CurrentTabPage
        /// setter looks pages up in it. Alpha starts at 255 (opaque), overriding the 0 set in
        /// InitializeComponent.
        /// </summary>
        public TabbedColorPicker()
        {
            InitializeComponent();

            m_TabPageByTabbedColorPickerTabPage.Add(TabbedColorPickerTabPage.Standard, tabPageStandard);
            m_TabPageByTabbedColorPickerTabPage.Add(TabbedColorPickerTabPage.Named, tabPageWeb);
            m_TabPageByTabbedColorPickerTabPage.Add(TabbedColorPickerTabPage.Custom, tabPageCustom);

            netColorControl.TransparencyAlpha = 255;
            netColorControl.PropertyChanged += OnColorControl_PropertyChanged;
            circleColorPicker.ColorChanged += CircleColorPicker_ColorChanged;

            InitializeAvailableColors();
        }

        /// <summary>
        /// After load, the page moves immediately and an index past the end is clamped to the last
        /// slot. With 3 tabs, index 5 becomes 2. Before load, the request is only stored and
        /// applied by OnLoad.
        /// </summary>
        public void SetTabPageIndex(int index, TabbedColorPickerTabPage page)
        {
            if (m_Initialized)
            {
                int count = tabControl.TabPages.Count;
                if (index >= count) index = count - 1; // count > maximum permissable index
                switch (page)
                {
                    case TabbedColorPickerTabPage.Standard:
                        MoveTabPage(index, tabPageStandard);
                        break;
                    case TabbedColorPickerTabPage.Named:
                        MoveTabPage(index, tabPageWeb);
                        break;
                    case TabbedColorPickerTabPage.Custom:
                        MoveTabPage(index, tabPageCustom);
                        break;
                }
            }
            else
            {
                m_TabPageIndexByPage[page] = index;
            }
        }

        /// <summary>
        /// Removes the page and reinserts it at index. Because removal shrinks the collection, an
        /// index equal to the new count appends the page. Example: 3 tabs, page at 0, index 2:
        /// after removal the count is 2, so the page is added at the end.
        /// </summary>
        private void MoveTabPage(int index, TabPage page)
        {
            if (tabControl.TabPages.IndexOf(page) != index)
            {
                tabControl.TabPages.Remove(page);
                if (index >= 0 && index < tabControl.TabCount)
                {
                    tabControl.TabPages.Insert(index, page);
                }
                else if (index == tabControl.TabCount)
                {
                    tabControl.TabPages.Add(page);
                }
            }
        }

        /// <summary>
        /// Must run after m_Initialized is set; otherwise each request would just be stored again.
        /// In the initialized branch SetTabPageIndex does not write to the dictionary being
        /// enumerated.
        /// </summary>
        private void ApplyTabPageIndexes()
        {
            foreach (var keyValue in m_TabPageIndexByPage)
            {
                SetTabPageIndex(keyValue.Value, keyValue.Key);
            }
        }

        /// <summary>
        /// Order matters: mark initialized, hide properties if needed, reorder tabs while keeping
        /// the selection, drop or caption the custom tab, then show the stored color or pick a
        /// starting tab.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_Initialized = true;

            // In solid-color mode the control is cut off at the top of the properties group, so
            // only the tabs remain visible.
            if (ColorEditMode == ColorEditMode.EditSolidColor)
            {
                Height = groupBoxProperties.Top;
                Size = new Size(Width, groupBoxProperties.Top);
                netColorControl.Enabled = false;
                netColorControl.Visible = false;
                groupBoxProperties.Visible = false;
            }

            // Reordering tabs can change the selected tab and list selection, so both are captured
            // here and restored after ApplyTabPageIndexes.
            TabbedColorPickerTabPage tabToSelect = CurrentTabPage;
            int selectedIndex = -1;
            if (CurrentColorListBox != null)
            {
                selectedIndex = CurrentColorListBox.SelectedIndex;
            }

            ApplyTabPageIndexes();
            CurrentTabPage = tabToSelect;
            if (CurrentColorListBox != null)
            {
                CurrentColorListBox.SelectedIndex = selectedIndex;
            }
            m_ChangedTabPageByUser = false;
            // A null custom list removes the custom tab entirely. Otherwise the tab takes its
            // caption from ColorListCaption.
            if (CustomColors != null)
            {
                tabPageCustom.Text = ColorListCaption;
            }
            else
            {
                tabControl.TabPages.Remove(tabPageCustom);
            }
            m_ChangedTabPageByUser = true;


            // ShowColor is run again here because its search covers only tabs still present, which
            // is now final.
            if (m_ColorToShowOnLoad != null)
            {
                InternalColor = m_ColorToShowOnLoad.Color;
                ShowColor(m_ColorToShowOnLoad);
                ColorName = m_ColorToShowOnLoad.Name;
            }
            else
            {
                int tabIndex;
                // With no stored color: if the custom list is empty and was requested at index 0,
                // the second tab is selected instead. If the custom list is empty but requested
                // elsewhere, the selection is left as is. In all other cases the first tab is
                // selected.
                if (CustomColors != null && CustomColors.Count == 0
                    && m_TabPageIndexByPage.TryGetValue(TabbedColorPickerTabPage.Custom, out tabIndex))
                {
                    if (tabIndex == 0)
                    {
                        // Skip the empty custom colors tab page
                        tabControl.SelectedIndex = 1;
                    }
                }
                else
                {
                    tabControl.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Fills the Named list with the known colors, with or without a transparent entry
        /// according to TransparentColorSupport.
        /// </summary>
        private void InitializeAvailableColors()
        {
            m_InitializingAvailableColors = true;
            webColorListBox.DataSource = FixedColor.GetKnownColors(TransparentColorSupport);
            m_InitializingAvailableColors = false;
        }

        /// <summary>
        /// Changing this reloads the Named list. Setting the same value does nothing.
        /// </summary>
        public bool TransparentColorSupport
        {
            get { return m_TransparentColorSupport; }
            set
            {
                if (m_TransparentColorSupport != value)
                {
                    m_TransparentColorSupport = value;
                    InitializeAvailableColors();
                }
            }
        }

        /// <summary>
        /// The custom list is the custom list box's DataSource itself, so edits made through the
        /// context menu change the caller's IList. Assigning the same reference is skipped.
        /// </summary>
        public IList CustomColors
        {
            get { return customColorListBox.DataSource; }
            set
            {
                if (!ReferenceEquals(customColorListBox.DataSource, value))
                {
                    customColorListBox.DataSource = value;
                }
            }
        }

        /// <summary>
        /// On a change to a non-null list, the current alpha and RGB plus hatch style are wrapped
        /// in a FixedColor and searched for in the new list. A miss clears the list selection. A
        /// hit restores the dash, hatch and name captured beforehand, which the search may have
        /// overwritten. A selected entry's color is then pushed to the properties control with the
        /// old name kept.
        /// </summary>
        private ColorListBox CurrentColorListBox
        {
            get { return m_CurrentColorListBox; }
            set
            {
                if (!ReferenceEquals(m_CurrentColorListBox, value))
                {
                    m_CurrentColorListBox = value;
                    if (m_CurrentColorListBox != null)
                    {
                        DashStyle? currentDashStyle = DashStyle;
                        HatchStyle? currentHatchStyle = HatchStyle;

                        var currentWebListColor =
                            new FixedColor(Color.FromArgb(netColorControl.TransparencyAlpha, InternalColor));
                        currentWebListColor.Style = currentHatchStyle;

                        string colorName = ColorName;
                        if (!TrySelectColorInListBox(currentWebListColor, m_CurrentColorListBox))
                        {
                            m_CurrentColorListBox.SelectedIndex = -1;
                        }
                        else
                        {
                            DashStyle = currentDashStyle.GetValueOrDefault(DashStyle.Solid);
                            HatchStyle = currentHatchStyle;
                            ColorName = colorName;
                        }

                        if (m_CurrentColorListBox.SelectedItem != null)
                        {
                            colorName = netColorControl.ColorName;
                            UpdateColorControl(m_CurrentColorListBox.SelectedItem.Color);
                            netColorControl.InitializeColorName(colorName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The custom list is searched before the Named list, and only if its tab is present; the
        /// first hit wins. With no hit, the color goes to the circle picker. A null color throws.
        /// </summary>
        public void ShowColor(IColor color)
        {
            if (color == null)
            {
                throw new ArgumentNullException("color");
            }

            bool colorfound = false;
            List<ColorListBox> boxList = new List<ColorListBox>();
            if (tabControl.TabPages.Contains(tabPageCustom))
            {
                boxList.Add(customColorListBox);
            }
            if (tabControl.TabPages.Contains(tabPageWeb))
            {
                boxList.Add(webColorListBox);
            }

            foreach (ColorListBox box in boxList)
            {
                if (TrySelectColorInListBox(color, box))
                {
                    colorfound = true;
                    break;
                }
            }

            if (!colorfound)
            {
                ShowColorInColorPicker(color);
            }
            m_ColorToShowOnLoad = color;
        }

        /// <summary>
        /// Scans from the last entry down, so among duplicates the highest index is chosen. The
        /// third AreColorEqual argument is true for every list except the custom one.
        /// </summary>
        private bool TrySelectColorInListBox(IColor myColor, ColorListBox listBox)
        {
            IList colors = listBox.DataSource;
            if (colors != null)
            {
                for (int i = colors.Count - 1; i >= 0; i--)
                {
                    IColor color1 = myColor;
                    IColor color2 = colors[i] as IColor;

                    // When the searched color is a FixedColor, the pair is swapped so color1 is
                    // the list entry and the pen checks below test that entry.
                    if (color1 is FixedColor)
                    {
                        IColor tmpColor = color1;
                        color1 = color2;
                        color2 = tmpColor;
                    }

                    if (color2 == null || !GraphUtils.AreColorEqual(color2, color1, !ReferenceEquals(listBox, customColorListBox)))
                    {
                        continue;
                    }
                    // Pen entries match only if their width and dash style equal the current
                    // LineWidth and DashStyle.
                    if (color1 is IPenColor)
                    {
                        if (((IPenColor)color1).Width != LineWidth)
                        {
                            continue;
                        }
                        if (((IPenColor)color1).Style != DashStyle)
                        {
                            continue;
                        }
                    }

                    // Found!
                    TabPage tabPage = (TabPage)listBox.Parent;

                    // Setting CurrentTabPage selects the tab, which can run
                    // tabControl_SelectedIndexChanged and through it the CurrentColorListBox
                    // setter. That setter calls this method again, but once m_CurrentColorListBox
                    // already equals listBox the inner assignment does nothing.
                    foreach (KeyValuePair<TabbedColorPickerTabPage, TabPage> keyValue in m_TabPageByTabbedColorPickerTabPage)
                    {
                        if (ReferenceEquals(keyValue.Value, tabPage))
                        {
                            CurrentTabPage = keyValue.Key;
                            break;
                        }
                    }

                    CurrentColorListBox = listBox;
                    listBox.SelectedIndex = i;

                    IPenColor penColor = color1 as IPenColor;
                    if (penColor != null)
                    {
                        if (penColor.Style.HasValue)
                        {
                            DashStyle = penColor.Style.Value;
                            LineWidth = (int)penColor.Width;
                        }
                    }
                    else
                    {
                        IBrushColor brushColor = color1 as IBrushColor;
                        if (brushColor != null)
                        {
                            HatchStyle = brushColor.Style;
                        }
                    }

                    // Alpha comes from the color being shown, not from the list entry.
                    netColorControl.TransparencyAlpha = myColor.Color.A;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads the color into the properties control, then switches to the Standard tab and syncs
        /// the circle picker to it.
        /// </summary>
        public void ShowColorInColorPicker(IColor color)
        {
            SetColor(color);
            CurrentTabPage = TabbedColorPickerTabPage.Standard;
            SelectedStandardTab();
        }

        /// <summary>
        /// Alpha comes from the properties control and RGB from InternalColor. Example:
        /// InternalColor (10,20,30) with alpha 128 gives ARGB (128,10,20,30). Brushes also get the
        /// hatch style; pens get dash style, cap and width. A null color throws.
        /// </summary>
        public void Apply(IColor color)
        {
            if (color == null)
            {
                throw new ArgumentNullException("color");
            }
            color.Color = Color.FromArgb(netColorControl.TransparencyAlpha, InternalColor.R, InternalColor.G, InternalColor.B);
            color.Name = ColorName;
            IBrushColor brushColor = color as IBrushColor;
            if (brushColor != null)
            {
                brushColor.Style = HatchStyle;
            }
            IPenColor penColor = color as IPenColor;
            if (penColor != null)
            {
                penColor.Style = DashStyle;
                penColor.DashCap = m_DashCap;
                penColor.Width = LineWidth;
            }
        }

        public string ColorListCaption { get; set; }

        /// <summary>
        /// Entering the Standard tab reports a SelectedColor change and makes every property
        /// editable.
        /// </summary>
        private void tabPageStandard_Enter(object sender, EventArgs e)
        {
            NotifyPropertyChanged(PropertyNameSelectedColor);
            netColorControl.EditMode = ColorPropertiesControl.Editable.All;
        }

        /// <summary>
        /// Ignored during list reloads and while OnLoad changes tabs. The name shown is the Color's
        /// own name, and alpha is taken from the selected entry.
        /// </summary>
        private void webColorListBox_SelectionChanged(object sender, EventArgs e)
        {
            if (!m_InitializingAvailableColors && m_ChangedTabPageByUser)
            {
                if (webColorListBox.SelectedItem != null)
                {
                    InternalColor = webColorListBox.SelectedItem.Color;
                    netColorControl.ColorName = InternalColor.Name;
                    netColorControl.TransparencyAlpha = webColorListBox.SelectedItem.Color.A;
                    UpdatePreviewPanel();
                }
            }
        }

        /// <summary>
        /// In solid-color mode, or while the properties control is disabled, only the preview is
        /// refreshed.
        /// </summary>
        private void UpdateColorControl(Color newColor)
        {
            if (netColorControl.Enabled && ColorEditMode != ColorEditMode.EditSolidColor)
            {
                netColorControl.SetColor(newColor);
            }
            UpdatePreviewPanel();
        }

        /// <summary>
        /// A null selection loads nothing, but the change is still reported.
        /// </summary>
        private void customColorListBox_SelectionChanged(object sender, EventArgs e)
        {
            if (customColorListBox.SelectedItem != null)
            {
                SetColor(customColorListBox.SelectedItem);
            }
            NotifyPropertyChanged(PropertyNameSelectedColor);

        }

        /// <summary>
        /// Alpha is set before InternalColor and the control update. FixedColor entries are named
        /// by their Color's name, other colors by IColor.Name. A pen with no style becomes Solid,
        /// and its width is cast to int.
        /// </summary>
        private void SetColor(IColor color)
        {
            if (color == null)
            {
                throw new ArgumentNullException("color");
            }
            netColorControl.TransparencyAlpha = color.Color.A;
            InternalColor = color.Color;
            UpdateColorControl(color.Color);
            netColorControl.ColorName = color is FixedColor ? color.Color.Name : color.Name;

            IBrushColor brushColor = color as IBrushColor;
            if (brushColor != null)
            {
                HatchStyle = brushColor.Style;
            }

            IPenColor penColor = color as IPenColor;
            if (penColor != null)
            {
                DashStyle = penColor.Style.HasValue ? penColor.Style.Value : DashStyle.Solid;
                LineWidth = (int)penColor.Width;
            }
        }

        /// <summary>
        /// The preview is refreshed only on the Named tab. The circle picker is synced for every
        /// property except the name.
        /// </summary>
        private void OnColorControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (CurrentTabPage == TabbedColorPickerTabPage.Named)
            {
                UpdatePreviewPanel();
            }
            if (e.PropertyName != "ColorName")
            {
                UpdateCircleColorPicker();
            }
        }

        private void UpdateCircleColorPicker()
        {
            circleColorPicker.HatchStyle = HatchStyle;
            circleColorPicker.DashStyle = DashStyle;
            circleColorPicker.DashCap = m_DashCap;
            circleColorPicker.LineWidth = LineWidth;
            circleColorPicker.ColorEditMode = ColorEditMode;
            circleColorPicker.Transparency = netColorControl.TransparencyAlpha;
        }

        /// <summary>
        /// Example: alpha 128 with InternalColor (255,0,0) previews as ARGB (128,255,0,0). The
        /// labels show RGB only.
        /// </summary>
        private void UpdatePreviewPanel()
        {
            pnlSelectedColor.HatchStyle = HatchStyle;
            pnlSelectedColor.DashStyle = DashStyle;
            pnlSelectedColor.DashCap = m_DashCap;
            pnlSelectedColor.LineWidth = LineWidth;
            pnlSelectedColor.Color = Color.FromArgb(netColorControl.TransparencyAlpha, InternalColor);
            pnlSelectedColor.ColorEditMode = ColorEditMode;

            lblValueRed.Text = InternalColor.R.ToString();
            lblValueGreen.Text = InternalColor.G.ToString();
            lblValueBlue.Text = InternalColor.B.ToString();
        }

        /// <summary>
        /// Comparing full ARGB values skips the update when the circle reports the color already
        /// held.
        /// </summary>
        private void CircleColorPicker_ColorChanged(object sender, EventArgs e)
        {
            if (InternalColor.ToArgb() != circleColorPicker.SelectedColor.ToArgb())
            {
                UpdateColorControl(circleColorPicker.SelectedColor);
                InternalColor = circleColorPicker.SelectedColor;
            }
        }

        /// <summary>
        /// On the custom tab the properties become read-only (Editable.None). On the Named tab they
        /// stay fully editable.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ReferenceEquals(tabControl.SelectedTab, tabPageCustom))
            {
                CurrentColorListBox = customColorListBox;
                netColorControl.EditMode = ColorPropertiesControl.Editable.None;
                CurrentTabPage = TabbedColorPickerTabPage.Custom;
            }
            else if (ReferenceEquals(tabControl.SelectedTab, tabPageWeb))
            {
                CurrentColorListBox = webColorListBox;
                CurrentTabPage = TabbedColorPickerTabPage.Named;
                UpdatePreviewPanel();
                netColorControl.EditMode = ColorPropertiesControl.Editable.All;
            }
            else if (ReferenceEquals(tabControl.SelectedTab, tabPageStandard))
            {
                SelectedStandardTab();
            }
        }

        /// <summary>
        /// The name is captured first and restored after UpdateColorControl, so switching to the
        /// Standard tab keeps the name shown. Clearing CurrentColorListBox makes IsColorSelected
        /// true.
        /// </summary>
        private void SelectedStandardTab()
        {
            string colorName = netColorControl.ColorName;
            circleColorPicker.SelectedColor = InternalColor;
            UpdateCircleColorPicker();
            CurrentColorListBox = null;
            CurrentTabPage = TabbedColorPickerTabPage.Standard;
            netColorControl.EditMode = ColorPropertiesControl.Editable.All;
            UpdateColorControl(circleColorPicker.SelectedColor);
            netColorControl.InitializeColorName(colorName);
        }

        /// <summary>
        /// The tab is selected only when the value changes, but TabPageChanged is raised on every
        /// set. The dictionary indexer throws for a value that is not in the page map.
        /// </summary>
        public TabbedColorPickerTabPage CurrentTabPage
        {
            get { return m_CurrentTabPage; }
            set
            {
                if (m_CurrentTabPage != value)
                {
                    m_CurrentTabPage = value;
                    tabControl.SelectedTab = m_TabPageByTabbedColorPickerTabPage[value];
                }
                RaiseTabPageChanged();
            }
        }

        public event EventHandler TabPageChanged;

        private void RaiseTabPageChanged()
        {
            if (TabPageChanged != null)
            {
                TabPageChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Holds RGB. The authoritative alpha is netColorControl.TransparencyAlpha, which every
        /// method here combines with this value.
        /// </summary>
        private Color InternalColor { get; set; }

        /// <summary>
        /// This and the next properties proxy netColorControl, so style, width and name state live
        /// only in that control.
        /// </summary>
        private HatchStyle? HatchStyle
        {
            get { return netColorControl.hatchStyleComboBox.SelectedStyle; }
            set { netColorControl.hatchStyleComboBox.SelectedStyle = value; }
        }

        private DashStyle DashStyle
        {
            get { return netColorControl.SelectedDashStyle; }
            set { netColorControl.SelectedDashStyle = value; }
        }

        private string ColorName
        {
            get { return netColorControl == null ? string.Empty : netColorControl.ColorName; }
            set
            {
                if (netColorControl != null)
                {
                    netColorControl.ColorName = value;
                }
            }
        }

        private int LineWidth
        {
            get { return netColorControl.LineWidth; }
            set { netColorControl.LineWidth = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ColorEditMode ColorEditMode
        {
            get { return netColorControl.ColorEditMode; }
            set
            {
                netColorControl.ColorEditMode = value;
                circleColorPicker.ColorEditMode = value;
            }
        }

        /// <summary>
        /// True on the Standard tab, where no list is current, or when the current list has a
        /// selection.
        /// </summary>
        public bool IsColorSelected
        {
            get { return (CurrentColorListBox != null && CurrentColorListBox.SelectedIndex != -1) || CurrentColorListBox == null; }
        }

        /// <summary>
        /// Move actions depend on position. Example: the selected entry at index 0 of 3 disables
        /// Move Up and enables Move Down.
        /// </summary>
        private void customColorListContextMenu_Opening(object sender, CancelEventArgs e)
        {
            IColor colorFromList = customColorListBox.SelectedItem;
            tsiDelete.Enabled = colorFromList != null;
            tsiRename.Enabled = colorFromList != null;
            tsiMoveDown.Enabled = colorFromList != null && CustomColors.IndexOf(colorFromList) < (CustomColors.Count - 1);
            tsiMoveUp.Enabled = colorFromList != null && CustomColors.IndexOf(colorFromList) > 0;
        }

        /// <summary>
        /// Each move removes the entry and reinserts it one place away, then reselects it. Example:
        /// index 2 moves to 1. The bounds rely on the Opening handler disabling the moves at the
        /// ends.
        /// </summary>
        private void customColorListContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            IColor colorFromList = customColorListBox.SelectedItem;
            if (ReferenceEquals(e.ClickedItem, tsiDelete))
            {
                CustomColors.Remove(colorFromList);
            }
            else if (ReferenceEquals(e.ClickedItem, tsiMoveUp))
            {
                var index = CustomColors.IndexOf(colorFromList);
                CustomColors.RemoveAt(index);
                CustomColors.Insert(index - 1, colorFromList);
                customColorListBox.SelectedIndex = index - 1;
            }
            else if (ReferenceEquals(e.ClickedItem, tsiMoveDown))
            {
                var index = CustomColors.IndexOf(colorFromList);
                CustomColors.RemoveAt(index);
                CustomColors.Insert(index + 1, colorFromList);
                customColorListBox.SelectedIndex = index + 1;
            }
            else if (ReferenceEquals(e.ClickedItem, tsiRename))
            {
                RenameColor(colorFromList);
            }
        }

        /// <summary>
        /// Cancelling the dialog or entering an empty name leaves the color's name unchanged.
        /// </summary>
        private static void RenameColor(IColor color)
        {
            var renameColor = new RenameColorDialog();
            renameColor.ColorName = color.Name;
            if (DialogResult.OK == renameColor.ShowDialog() && !string.IsNullOrEmpty(renameColor.ColorName))
            {
                color.Name = renameColor.ColorName;
            }
        }

        /// <summary>
        /// Raised when an entry in either list is double-clicked.
        /// </summary>
        private void OnColorSelected(EventArgs e)
        {
            if (ColorSelected != null)
            {
                ColorSelected(this, e);
            }
        }

        public event EventHandler ColorSelected;

        private void webColorListBox_ListDoubleClick(object sender, EventArgs e)
        {
            OnColorSelected(EventArgs.Empty);
        }

        private void customColorListBox_ListDoubleClick(object sender, EventArgs e)
        {
            OnColorSelected(EventArgs.Empty);
        }

        /// <summary>
        /// Child controls created by InitializeComponent. components owns the list boxes and the
        /// context menu and is disposed with this control.
        /// </summary>
        private IContainer components;
        private TabControl tabControl;
        private TabPage tabPageStandard;
        private TabPage tabPageWeb;
        private ColorListBox webColorListBox;
        private ColorPropertiesControl netColorControl;
        private Panel panSeparator;
        private GroupBox groupBoxProperties;
        private ColorListBox customColorListBox;
        private TabPage tabPageCustom;
        private ContextMenuStrip customColorListContextMenu;
        private ToolStripMenuItem tsiMoveUp;
        private ToolStripMenuItem tsiMoveDown;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tsiDelete;
        private ToolStripMenuItem tsiRename;
        private CircleColorPicker circleColorPicker;
        private ColorPreviewPanel pnlSelectedColor;
        private Label lblSelectedColor;
        private Panel panNamedColorsRight;
        private Label lblValueBlue;
        private Label label5;
        private Label lblValueGreen;
        private Label label3;
        private Label lblValueRed;
        private Label label1;

        /// <summary>
        /// Disposes the components container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out all children with layout suspended. Text and positions come from
        /// the control's resources. The event handlers for the tab control, lists and menu are
        /// wired here; the constructor wires the properties control and circle picker.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TabbedColorPicker));
            tabControl = new TabControl();
            tabPageStandard = new TabPage();
            circleColorPicker = new CircleColorPicker();
            tabPageWeb = new TabPage();
            webColorListBox = new ColorListBox(components);
            panNamedColorsRight = new Panel();
            lblValueBlue = new Label();
            label5 = new Label();
            lblValueGreen = new Label();
            label3 = new Label();
            lblValueRed = new Label();
            label1 = new Label();
            pnlSelectedColor = new ColorPreviewPanel();
            lblSelectedColor = new Label();
            tabPageCustom = new TabPage();
            customColorListBox = new ColorListBox(components);
            customColorListContextMenu = new ContextMenuStrip(components);
            tsiMoveUp = new ToolStripMenuItem();
            tsiMoveDown = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            tsiDelete = new ToolStripMenuItem();
            tsiRename = new ToolStripMenuItem();
            panSeparator = new Panel();
            groupBoxProperties = new GroupBox();
            netColorControl = new ColorPropertiesControl();
            tabControl.SuspendLayout();
            tabPageStandard.SuspendLayout();
            tabPageWeb.SuspendLayout();
            panNamedColorsRight.SuspendLayout();
            tabPageCustom.SuspendLayout();
            customColorListContextMenu.SuspendLayout();
            groupBoxProperties.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabPageStandard);
            tabControl.Controls.Add(tabPageWeb);
            tabControl.Controls.Add(tabPageCustom);
            resources.ApplyResources(tabControl, "tabControl");
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
            // 
            // tabPageStandard
            // 
            tabPageStandard.Controls.Add(circleColorPicker);
            resources.ApplyResources(tabPageStandard, "tabPageStandard");
            tabPageStandard.Name = "tabPageStandard";
            tabPageStandard.UseVisualStyleBackColor = true;
            tabPageStandard.Enter += tabPageStandard_Enter;
            // 
            // circleColorPicker
            // 
            circleColorPicker.ColorEditMode = ColorEditMode.EditPen;
            circleColorPicker.DashCap = null;
            circleColorPicker.DashStyle = DashStyle.Solid;
            resources.ApplyResources(circleColorPicker, "circleColorPicker");
            circleColorPicker.HatchStyle = null;
            circleColorPicker.LineWidth = 0;
            circleColorPicker.Name = "circleColorPicker";
            circleColorPicker.SelectedColor = Color.FromArgb(0, 0, 0);
            circleColorPicker.Transparency = 255;
            // 
            // tabPageWeb
            // 
            tabPageWeb.Controls.Add(webColorListBox);
            tabPageWeb.Controls.Add(panNamedColorsRight);
            resources.ApplyResources(tabPageWeb, "tabPageWeb");
            tabPageWeb.Name = "tabPageWeb";
            tabPageWeb.UseVisualStyleBackColor = true;
            // 
            // webColorListBox
            // 
            webColorListBox.DataSource = null;
            resources.ApplyResources(webColorListBox, "webColorListBox");
            webColorListBox.Name = "webColorListBox";
            webColorListBox.SelectedIndex = -1;
            webColorListBox.SelectionMode = SelectionMode.One;
            webColorListBox.SelectionChanged += webColorListBox_SelectionChanged;
            webColorListBox.ListDoubleClick += webColorListBox_ListDoubleClick;
            // 
            // panNamedColorsRight
            // 
            panNamedColorsRight.BackColor = Color.Transparent;
            panNamedColorsRight.Controls.Add(lblValueBlue);
            panNamedColorsRight.Controls.Add(label5);
            panNamedColorsRight.Controls.Add(lblValueGreen);
            panNamedColorsRight.Controls.Add(label3);
            panNamedColorsRight.Controls.Add(lblValueRed);
            panNamedColorsRight.Controls.Add(label1);
            panNamedColorsRight.Controls.Add(pnlSelectedColor);
            panNamedColorsRight.Controls.Add(lblSelectedColor);
            resources.ApplyResources(panNamedColorsRight, "panNamedColorsRight");
            panNamedColorsRight.Name = "panNamedColorsRight";
            // 
            // lblValueBlue
            // 
            resources.ApplyResources(lblValueBlue, "lblValueBlue");
            lblValueBlue.Name = "lblValueBlue";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // lblValueGreen
            // 
            resources.ApplyResources(lblValueGreen, "lblValueGreen");
            lblValueGreen.Name = "lblValueGreen";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // lblValueRed
            // 
            resources.ApplyResources(lblValueRed, "lblValueRed");
            lblValueRed.Name = "lblValueRed";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // pnlSelectedColor
            // 
            pnlSelectedColor.BackColor = Color.White;
            pnlSelectedColor.BorderStyle = BorderStyle.FixedSingle;
            pnlSelectedColor.Color = Color.Empty;
            pnlSelectedColor.ColorEditMode = ColorEditMode.EditPen;
            pnlSelectedColor.DashCap = null;
            pnlSelectedColor.DashStyle = DashStyle.Solid;
            pnlSelectedColor.HatchStyle = null;
            pnlSelectedColor.LineWidth = 0;
            resources.ApplyResources(pnlSelectedColor, "pnlSelectedColor");
            pnlSelectedColor.Name = "pnlSelectedColor";
            // 
            // lblSelectedColor
            // 
            resources.ApplyResources(lblSelectedColor, "lblSelectedColor");
            lblSelectedColor.Name = "lblSelectedColor";
            // 
            // tabPageCustom
            // 
            tabPageCustom.Controls.Add(customColorListBox);
            resources.ApplyResources(tabPageCustom, "tabPageCustom");
            tabPageCustom.Name = "tabPageCustom";
            tabPageCustom.UseVisualStyleBackColor = true;
            // 
            // customColorListBox
            // 
            customColorListBox.ContextMenuStrip = customColorListContextMenu;
            customColorListBox.DataSource = null;
            resources.ApplyResources(customColorListBox, "customColorListBox");
            customColorListBox.Name = "customColorListBox";
            customColorListBox.SelectedIndex = -1;
            customColorListBox.SelectionMode = SelectionMode.One;
            customColorListBox.SelectionChanged += customColorListBox_SelectionChanged;
            customColorListBox.ListDoubleClick += customColorListBox_ListDoubleClick;
            // 
            // customColorListContextMenu
            // 
            customColorListContextMenu.Items.AddRange(new ToolStripItem[]
            {
                tsiMoveUp,
                tsiMoveDown,
                toolStripSeparator1,
                tsiDelete,
                tsiRename
            });
            customColorListContextMenu.Name = "customColorListContextMenu";
            resources.ApplyResources(customColorListContextMenu, "customColorListContextMenu");
            customColorListContextMenu.Opening += customColorListContextMenu_Opening;
            customColorListContextMenu.ItemClicked += customColorListContextMenu_ItemClicked;
            // 
            // tsiMoveUp
            // 
            tsiMoveUp.Name = "tsiMoveUp";
            resources.ApplyResources(tsiMoveUp, "tsiMoveUp");
            // 
            // tsiMoveDown
            // 
            tsiMoveDown.Name = "tsiMoveDown";
            resources.ApplyResources(tsiMoveDown, "tsiMoveDown");
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsiDelete
            // 
            tsiDelete.Name = "tsiDelete";
            resources.ApplyResources(tsiDelete, "tsiDelete");
            // 
            // tsiRename
            // 
            tsiRename.Name = "tsiRename";
            resources.ApplyResources(tsiRename, "tsiRename");
            // 
            // panSeparator
            // 
            resources.ApplyResources(panSeparator, "panSeparator");
            panSeparator.Name = "panSeparator";
            // 
            // groupBoxProperties
            // 
            groupBoxProperties.Controls.Add(netColorControl);
            resources.ApplyResources(groupBoxProperties, "groupBoxProperties");
            groupBoxProperties.Name = "groupBoxProperties";
            groupBoxProperties.TabStop = false;
            // 
            // netColorControl
            // 
            resources.ApplyResources(netColorControl, "netColorControl");
            netColorControl.ColorEditMode = ColorEditMode.EditBrush;
            netColorControl.ColorName = "";
            netColorControl.EditMode = ColorPropertiesControl.Editable.All;
            netColorControl.LineWidth = 1;
            netColorControl.Name = "netColorControl";
            netColorControl.SelectedDashStyle = DashStyle.Solid;
            netColorControl.SelectedHatchStyle = null;
            netColorControl.TransparencyAlpha = 0;
            // 
            // TabbedColorPicker
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = SystemColors.Control;
            Controls.Add(groupBoxProperties);
            Controls.Add(panSeparator);
            Controls.Add(tabControl);
            Name = "TabbedColorPicker";
            tabControl.ResumeLayout(false);
            tabPageStandard.ResumeLayout(false);
            tabPageWeb.ResumeLayout(false);
            panNamedColorsRight.ResumeLayout(false);
            panNamedColorsRight.PerformLayout();
            tabPageCustom.ResumeLayout(false);
            customColorListContextMenu.ResumeLayout(false);
            groupBoxProperties.ResumeLayout(false);
            groupBoxProperties.PerformLayout();
            ResumeLayout(false);
        }
    }
}
