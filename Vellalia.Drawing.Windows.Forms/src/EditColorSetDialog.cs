/*
 * Edits a bound list of colors. The tabbed picker builds a color, the add and replace buttons copy
 * it into a new instance that goes into the list, and selecting a list item shows it back in the
 * picker. SetDataSource must be called first, because it records the item type that GetNewColor
 * instantiates and that SetFavoritesList checks against. The favorites list is the picker's
 * CustomColors, and new colors can also be added there. Two flags, m_IsEditing and
 * m_InitializingDataSource, stop selection changes caused by the dialog's own list edits from
 * overwriting the picker, and UpdateEnabledState recomputes all button states after each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Vellalia.Windows.Forms;
using Vellalia.Drawing.Windows.Forms.Properties;

namespace Vellalia.Drawing.Windows.Forms
{
    public partial class EditColorSetDialog : Form
    {
        /// <summary>
        /// Set once in the constructor. The tab-page logic reads it again each time it shows the
        /// favorites check box, so a dialog built with false never shows it.
        /// </summary>
        private readonly bool m_ShowAddToFavoritesCheckBox;

        /// <summary>
        /// Import and export callbacks for the edited list. A null callback keeps the matching
        /// button hidden.
        /// </summary>
        private Func<IEnumerable<IColor>> m_ImportHandlerPalette;
        private Action<IEnumerable> m_ExportHandlerPalette;

        /// <summary>
        /// Import and export callbacks for the picker's favorites list, with the same
        /// null-means-hidden rule.
        /// </summary>
        private Func<IEnumerable<IColor>> m_ImportHandlerFavorites;
        private Action<IEnumerable> m_ExportHandlerFavorites;

        /// <summary>
        /// True only while SetDataSource assigns the list, so a selection change raised by the
        /// binding does not push an item into the picker.
        /// </summary>
        bool m_InitializingDataSource;
        /// <summary>
        /// Item type of the bound list. GetNewColor instantiates it when CreateColor is null, and
        /// SetFavoritesList requires the same type.
        /// </summary>
        private Type m_DataInstanceType;

        /// <summary>
        /// True while add, replace or palette import change the list, so the resulting selection
        /// changes leave the picker's current color alone.
        /// </summary>
        bool m_IsEditing;

        private ColorHandlingUtils m_ColorHandlingUtils;

        public EditColorSetDialog(bool showAddToFavoritesCheckBox, IColorBuilder colorBuilder)
            : base()
        {
            // Created before InitializeComponent so the helper exists before any designer-wired
            // handler can run.
            m_ColorHandlingUtils = new ColorHandlingUtils(colorBuilder);
            m_ShowAddToFavoritesCheckBox = showAddToFavoritesCheckBox;
            InitializeComponent();

            chkAddToFavorites.Visible = m_ShowAddToFavoritesCheckBox;
            // Only a "DataSource" change is acted on; it re-enables the controls once a list is
            // bound.
            colorListBox.PropertyChanged += new PropertyChangedEventHandler(ColorListBoxPropertyChanged);
            Load += EditColorSetDialogLoad;

            // No list is bound yet, so this disables the picker and every list button.
            UpdateEnabledState();
        }

        /// <summary>
        /// When set, this factory takes precedence over the type recorded by SetDataSource.
        /// </summary>
        public CreateInstanceDelegate CreateColor { get; set; }

        public TabbedColorPicker TabbedColorPicker => tabbedColorPicker;

        /// <summary>
        /// Returns the dialog so the two Apply calls can be chained after construction.
        /// </summary>
        public EditColorSetDialog ApplyImportExportHandlersForFavorites(Func<IEnumerable<IColor>> importHandler, Action<IEnumerable> exportHandler)
        {
            m_ImportHandlerFavorites = importHandler;
            m_ExportHandlerFavorites = exportHandler;

            buttonImport.Visible = m_ImportHandlerFavorites != null;
            buttonExport.Visible = m_ExportHandlerFavorites != null;

            return this;
        }

        public EditColorSetDialog ApplyImportExportHandlersForPalette(Func<IEnumerable<IColor>> importHandler, Action<IEnumerable> exportHandler)
        {
            m_ImportHandlerPalette = importHandler;
            m_ExportHandlerPalette = exportHandler;

            buttonImportPalette.Visible = m_ImportHandlerPalette != null;
            buttonExportPalette.Visible = m_ExportHandlerPalette != null;

            return this;
        }

        /// <summary>
        /// Call this before showing the dialog and before SetFavoritesList. T becomes the instance
        /// type for new colors.
        /// </summary>
        public void SetDataSource<T>(BindingList<T> dataSource)
            where T : IColor
        {
            m_DataInstanceType = typeof(T);

            m_InitializingDataSource = true;
            colorListBox.DataSource = dataSource;
            m_InitializingDataSource = false;
        }

        public void UpdateEnabledState()
        {
            // Every list button depends on this flag. Because && short-circuits, the
            // DataSource.Count reads below are never reached while DataSource is null.
            bool enabled = colorListBox.Enabled && colorListBox.DataSource != null;

            tabbedColorPicker.Enabled = enabled;
            btnAdd.Enabled = enabled;
            btnReplace.Enabled = enabled && colorListBox.SelectedItem != null;
            btnDelete.Enabled = enabled && colorListBox.SelectedItem != null;
            buttonClear.Enabled = enabled && colorListBox.DataSource.Count > 0;
            // Up is disabled on the first item and Down on the last, so BtnUpClick and
            // BtnDownClick never move an item out of range.
            btnUp.Enabled = enabled && colorListBox.SelectedItem != null && colorListBox.SelectedIndex > 0;
            btnDown.Enabled = enabled && colorListBox.SelectedItem != null && colorListBox.SelectedIndex < colorListBox.Count - 1;

            buttonExportPalette.Enabled = enabled && colorListBox.Count > 0;
            // Favorites export needs a bound, non-empty CustomColors list.
            buttonExport.Enabled = enabled && tabbedColorPicker.CustomColors != null && tabbedColorPicker.CustomColors.Count > 0;
        }

        void ColorListBoxPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DataSource")
            {
                UpdateEnabledState();
            }
        }

        private void EditColorSetDialogLoad(object sender, EventArgs e)
        {
            TrySelectFirstColorInList();
        }

        private void BtnAddClick(object sender, System.EventArgs e)
        {
            // Set before the list changes, so selecting the new item below does not show it back
            // in the picker it just came from.
            m_IsEditing = true;

            IColor newColor = GetNewColor();

            // Copies the picker's current color onto the fresh instance.
            SetColorProperties(newColor);

            if (m_ColorHandlingUtils.TryAddColor(newColor, colorListBox.DataSource))
            {
                // Selects the last index, where the added color is expected to be, e.g. Count 4
                // selects index 3.
                colorListBox.SelectedIndex = colorListBox.DataSource.Count - 1;

                // Adds to favorites only when the check box is visible and checked, CustomColors
                // is bound, and the color is not already in it.
                if (ShouldAddToFavorites && CanAddColorToFavorites(newColor))
                {
                    tabbedColorPicker.CustomColors.Add(newColor);
                }
            }
            else
            {
                // Shown when TryAddColor refuses the color; the list is left unchanged.
                MessageBoxHelper.ShowMessageBox(Vellalia.Drawing.Windows.Forms.Properties.Resources.SameColorExistsInfo, Application.ProductName,
                                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            m_IsEditing = false;

            UpdateEnabledState();
        }

        protected bool ShouldAddToFavorites => chkAddToFavorites.Visible && chkAddToFavorites.Checked;

        protected bool CanAddColorToFavorites(IColor color) => tabbedColorPicker.CustomColors != null && tabbedColorPicker.CustomColors.Contains(color) == false;

        /// <summary>
        /// Throws if neither CreateColor nor a data type is set. Activator.CreateInstance needs the
        /// type to have a public parameterless constructor.
        /// </summary>
        protected virtual IColor GetNewColor()
        {
            if (m_DataInstanceType == null && CreateColor == null)
            {
                throw new Exception("InstanceType not defined. Use SetDataSource to set the InstanceType.");
            }
            if (CreateColor is null)
                return (IColor)Activator.CreateInstance(m_DataInstanceType);

            return CreateColor();
        }


        private void SetColorProperties(IColor color)
        {
            tabbedColorPicker.Apply(color);
        }

        private void BtnReplaceClick(object sender, System.EventArgs e)
        {
            if (colorListBox.SelectedItem != null)
            {
                m_IsEditing = true;
                // The index is saved before the replace so the same slot can be reselected after
                // the list changes.
                int selectedIndex = colorListBox.SelectedIndex;
                IColor oldColor = colorListBox.SelectedItem;

                IColor newColor = GetNewColor();

                SetColorProperties(newColor);

                // Favorites are updated only when the replace succeeded.
                if (m_ColorHandlingUtils.TryReplaceColor(oldColor, newColor, colorListBox.DataSource))
                {
                    if (ShouldAddToFavorites && CanAddColorToFavorites(newColor))
                    {
                        tabbedColorPicker.CustomColors.Add(newColor);
                    }
                }

                // Refresh and reselection run whether or not the replace succeeded, so the
                // selection stays on the same slot.
                colorListBox.Refresh();
                colorListBox.SelectedIndex = selectedIndex;

                m_IsEditing = false;
            }
        }

        private void ColorListBoxEnabledChanged(object sender, System.EventArgs e)
        {
            // Keeps the picker's enabled state in line with the list box when only the list's
            // Enabled changes.
            tabbedColorPicker.Enabled = colorListBox.Enabled;
        }

        private void BtnDeleteClick(object sender, System.EventArgs e)
        {
            DeleteSelectedColor();
        }

        private void ColorListBoxSelectionChanged(object sender, System.EventArgs e)
        {
            // Shows the selection in the picker only for user-driven changes. Button states are
            // refreshed in every case.
            if (colorListBox.SelectedItem != null && !m_IsEditing && !m_InitializingDataSource)
            {
                tabbedColorPicker.ShowColorInColorPicker(colorListBox.SelectedItem);
            }
            UpdateEnabledState();
        }

        private void TrySelectFirstColorInList()
        {
            if (colorListBox.DataSource != null &&
                    colorListBox.DataSource.Count > 0)
            {
                colorListBox.SelectedIndex = 0;
                // The handler is called directly so the picker shows the first item and the
                // buttons follow it on load.
                ColorListBoxSelectionChanged(this, new EventArgs());
            }
            else
            {
                // With an empty or unbound list, the picker starts on a fixed orange color.
                tabbedColorPicker.ShowColorInColorPicker(new FixedColor(System.Drawing.Color.Orange));
            }
        }

        private void BtnCloseClick(object sender, System.EventArgs e)
        {
            Close();
        }

        private void DeleteSelectedColor()
        {
            // -1 means nothing is selected, so the delete does nothing.
            if (colorListBox.SelectedIndex != -1)
            {
                colorListBox.DataSource.RemoveAt(colorListBox.SelectedIndex);
                UpdateEnabledState();
            }
        }

        public ColorEditMode ColorEditMode
        {
            get
            {
                return tabbedColorPicker.ColorEditMode;
            }
            set
            {
                tabbedColorPicker.ColorEditMode = value;
            }
        }

        /// <summary>
        /// Relies on btnUp being disabled at index 0. For example, index 2 is removed, reinserted
        /// at 1, and index 1 is selected.
        /// </summary>
        private void BtnUpClick(object sender, System.EventArgs e)
        {
            var color = colorListBox.SelectedItem;
            int index = colorListBox.DataSource.IndexOf(color);
            colorListBox.DataSource.RemoveAt(index);
            colorListBox.DataSource.Insert(index - 1, color);

            colorListBox.SelectedIndex = index - 1;
        }

        /// <summary>
        /// Relies on btnDown being disabled on the last item, so index + 1 stays within Count.
        /// </summary>
        private void BtnDownClick(object sender, System.EventArgs e)
        {
            var color = colorListBox.SelectedItem;
            int index = colorListBox.DataSource.IndexOf(color);
            colorListBox.DataSource.RemoveAt(index);
            colorListBox.DataSource.Insert(index + 1, color);

            colorListBox.SelectedIndex = index + 1;
        }

        private void BtnHelpClick(object sender, System.EventArgs e)
        {
            OnHelpRequested(new HelpEventArgs(Point.Empty));
        }

        private void ButtonClearClick(object sender, EventArgs e)
        {
            // Removes items from the front one at a time until the list is empty. The state update
            // then disables clear, delete and palette export.
            while (colorListBox.DataSource.Count > 0)
            {
                colorListBox.DataSource.RemoveAt(0);
            }
            UpdateEnabledState();
        }

        /// <summary>
        /// Throws InvalidOperationException unless SetDataSource was already called with the same
        /// T.
        /// </summary>
        public void SetFavoritesList<T>(BindingList<T> dataSource) where T : IColor
        {
            if (m_DataInstanceType != typeof(T))
                throw new InvalidOperationException();

            // Detaches from the old list first so its ListChanged no longer updates this dialog.
            if (tabbedColorPicker.CustomColors != null)
                ((IBindingList)tabbedColorPicker.CustomColors).ListChanged -= CustomColorsDataSourceListChanged;

            tabbedColorPicker.CustomColors = dataSource;

            // Subscribing lets favorites edits refresh buttonExport's enabled state.
            if (dataSource != null)
                ((IBindingList)tabbedColorPicker.CustomColors).ListChanged += CustomColorsDataSourceListChanged;
        }

        private void CustomColorsDataSourceListChanged(object sender, ListChangedEventArgs e)
        {
            UpdateEnabledState();
        }

        private void TabbedColorPickerTabPageChanged(object sender, EventArgs e)
        {
            TabbedColorPickerTabPage currentTabPage = tabbedColorPicker.CurrentTabPage;
            // The check box is disabled on the Custom tab, which shows the favorites themselves,
            // and in EditSolidColor mode.
            chkAddToFavorites.Enabled = currentTabPage != TabbedColorPickerTabPage.Custom
                                        && (ColorEditMode != ColorEditMode.EditSolidColor);

            // Standard and Custom show the favorites check box. Every other tab shows whichever
            // import and export buttons have callbacks.
            switch (currentTabPage)
            {
                case TabbedColorPickerTabPage.Standard:
                case TabbedColorPickerTabPage.Custom:
                    EnableAddToFavoritesPanel();
                    break;

                default:
                    EnableImportExportPanel();
                    break;
            }
        }

        private void EnableAddToFavoritesPanel()
        {
            // Only the favorites import/export buttons are hidden here; the palette buttons keep
            // their current visibility.
            chkAddToFavorites.Visible = m_ShowAddToFavoritesCheckBox;

            buttonImport.Visible = false;
            buttonExport.Visible = false;
        }

        private void EnableImportExportPanel()
        {
            chkAddToFavorites.Visible = false;

            buttonImport.Visible = m_ImportHandlerFavorites != null;
            buttonExport.Visible = m_ExportHandlerFavorites != null;
            buttonImportPalette.Visible = m_ImportHandlerPalette != null;
            buttonExportPalette.Visible = m_ExportHandlerPalette != null;
        }

        /// <summary>
        /// One handler serves both import buttons; the sender decides which list receives the
        /// colors.
        /// </summary>
        private void ButtonImportClick(object sender, System.EventArgs e)
        {
            if (sender == buttonImport)
            {
                m_ColorHandlingUtils.ImportNewColors(m_ImportHandlerFavorites, tabbedColorPicker.CustomColors);
                return;
            }

            if (sender == buttonImportPalette)
            {
                // Only palette import sets the editing flag and refreshes the button states here.
                // Favorites import relies on the ListChanged subscription from SetFavoritesList.
                m_IsEditing = true;

                m_ColorHandlingUtils.ImportNewColors(m_ImportHandlerPalette, colorListBox.DataSource);

                m_IsEditing = false;

                UpdateEnabledState();

                return;
            }
        }

        /// <summary>
        /// Both export buttons share this handler, which passes the matching list to its callback.
        /// </summary>
        private void ButtonExportClick(object sender, System.EventArgs e)
        {
            if (sender == buttonExport)
            {
                m_ExportHandlerFavorites(tabbedColorPicker.CustomColors);
            }

            if (sender == buttonExportPalette)
            {
                m_ExportHandlerPalette(colorListBox.DataSource);
            }
        }

        private void tabbedColorPicker_ColorSelected(object sender, EventArgs e)
        {
            // Goes through the add button, so a color picked in the picker is added to the list
            // exactly as a click on Add would add it.
            btnAdd.PerformClick();
        }
    }
}
