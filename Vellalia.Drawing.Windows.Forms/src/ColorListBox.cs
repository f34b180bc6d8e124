/*
 * Shows a bindable list of IColor items as an owner-drawn list, each row painted as a color swatch
 * followed by the item's text. The DataSource list feeds the inner ListBox. The ListBox's DrawItem
 * handler chooses the colors for the row state and paints the background, the focus rectangle, the
 * swatch and the label. Selection changes and double-clicks on the inner list are raised again as
 * SelectionChanged and ListDoubleClick, with this control as sender. PropertyChanged is raised
 * only when a different DataSource object is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using Vellalia.Common.Core.Drawing;

namespace Vellalia.Drawing.Windows.Forms
{
    public class ColorListBox : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// X offset of the text column from the row's left edge: the swatch starts at Left + 3 and
        /// is 37 wide, so it ends at Left + 40, leaving a 4 pixel gap before the text.
        /// </summary>
        private const int OffsetColumnOne = 44;
        /// <summary>
        /// Swatch height in pixels; with the 3 pixel top inset the swatch spans Top + 3 to Top + 15
        /// of each row.
        /// </summary>
        private const int ColorRectangleHeight = 12;

        #region CTOR

        /// <summary>
        /// Passes a null container, so the control is not registered with any container.
        /// </summary>
        public ColorListBox()
            : this(null)
        {
        }

        public ColorListBox(IContainer container)
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            if (container != null)
            {
                // Registers the control with the designer's container so the container tracks it.
                container.Add(this);
            }

            InitializeComponent();
        }

        #endregion CTOR

        #region Properties

        /// <summary>
        /// Gets or sets the index specifying the currently selected item.
        /// -1 if no item is selected.
        /// </summary>                   
        public int SelectedIndex
        {
            get { return lstColors.SelectedIndex; }
            set { lstColors.SelectedIndex = value; }
        }

        /// <summary>
        /// Multi-select modes let SelectedItems hold more than one entry; SelectedItem still
        /// reports only the first.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return lstColors.SelectionMode; }
            set { lstColors.SelectionMode = value; }
        }

        public IColor SelectedItem
        {
            get
            {
                // With nothing selected this returns null; an item that is not an IColor also
                // yields null through the as cast.
                if (SelectedItems.Count <= 0)
                    return null;
                return SelectedItems[0] as IColor;
            }
        }

        public ListBox.SelectedObjectCollection SelectedItems
        {
            get { return lstColors.SelectedItems; }
        }

        public IList DataSource
        {
            // Returns null when the bound source is not an IList.
            get { return lstColors.DataSource as IList; }
            set
            {
                // Reference comparison: assigning the same list again raises nothing, while a
                // different list with the same contents still raises PropertyChanged.
                if (lstColors.DataSource != value)
                {
                    lstColors.DataSource = value;
                    NotifyPropertyChanged("DataSource");
                }
            }
        }

        /// <summary>
        /// Counts the inner ListBox's Items, which follow the bound data source.
        /// </summary>
        public int Count
        {
            get { return lstColors.Items.Count; }
        }

        #endregion Properties

        #region Drawing

        private void lstColors_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The row counts as selected when the Selected bit of the draw state is set, whatever
            // other state bits accompany it.
            bool isItemSelected = ((e.State & DrawItemState.Selected) > 0);
            DrawListBoxItem(e.Graphics, e.Bounds, e.Index, isItemSelected);
        }

        private void DrawListBoxItem(Graphics graphicsSurface, Rectangle bounds, int index, bool isSelected)
        {
            // Skips index -1 and any index past the end of the bound list, so a DrawItem call for
            // a row the list no longer has draws nothing.
            if (index == -1 || DataSource.Count <= index)
                return;

            // Rows starting above the top, or ending more than one item height below
            // lstColors.Bottom, are not drawn; for example with Bottom 200 and ItemHeight 16, a
            // row ending at 217 is skipped.
            if (bounds.Top < 0 || bounds.Bottom > lstColors.Bottom + lstColors.ItemHeight)
                return;

            // background ----------------------------------------------------
            using (Brush brushBackground = new SolidBrush(GetBackgroundColorRectangle(isSelected)))
            {
                // The fill spans the whole client width of this control from x = 0, not just
                // bounds.Left to bounds.Right.
                graphicsSurface.FillRectangle(brushBackground, 0, bounds.Top, ClientSize.Width, bounds.Height);
            }

            // The focus rectangle appears only when the row is selected and the inner list has
            // focus, matching the Highlight background chosen below.
            if (isSelected && lstColors.Focused)
            {
                ControlPaint.DrawFocusRectangle(graphicsSurface, new Rectangle(0, bounds.Top, lstColors.ClientSize.Width, bounds.Height));
            }

            // color rectangle -----------------------------------------------
            IColor item = (IColor) DataSource[index];
            // Swatch inset 3 pixels from the row's top-left corner, 37 wide and
            // ColorRectangleHeight tall.
            Rectangle recColor = new Rectangle(bounds.Left + 3, bounds.Top + 3, 37, ColorRectangleHeight);
            
            GraphUtils.DrawColorRectangle(graphicsSurface, recColor, item, true);
            
            // color as name -------------------------------------------------
            using (Brush brush = new SolidBrush(GetTextColor(isSelected)))
            {
                // Text is drawn at the swatch's Y, so swatch and label share the same top edge.
                graphicsSurface.DrawString(item.ToString(), Font, brush, bounds.Left + OffsetColumnOne, recColor.Y);
            }
        }

        /// <summary>
        /// Selected and focused gives Highlight, selected but unfocused gives the softer
        /// ControlLight, and unselected gives Window.
        /// </summary>
        private Color GetBackgroundColorRectangle(bool isSelected)
        {
            Color result;

            if (isSelected)
            {
                result = lstColors.Focused ? SystemColors.Highlight : SystemColors.ControlLight;
            }
            else
            {
                result = SystemColors.Window;
            }
            return result;
        }

        /// <summary>
        /// HighlightText is used only in the one case where the background is Highlight; every
        /// other case uses ControlText.
        /// </summary>
        private Color GetTextColor(bool isSelected)
        {
            if (isSelected && lstColors.Focused)
            {
                return SystemColors.HighlightText;
            }
            return SystemColors.ControlText;
        }

        #endregion Drawing

        #region Events

        /// <summary>
        /// Forwards selection changes from the inner list so subscribers see this control as the
        /// sender.
        /// </summary>
        private void lstColors_SelectedValueChanged(object sender, System.EventArgs e)
        {
            RaiseSelectionChangedEvent();
        }

        public event System.EventHandler SelectionChanged;

        private void RaiseSelectionChangedEvent()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Forwards double-clicks on the inner list as ListDoubleClick.
        /// </summary>
        private void lstColors_DoubleClick(object sender, System.EventArgs e)
        {
            RaiseListDoubleClickEvent();
        }

        public event System.EventHandler ListDoubleClick;

        private void RaiseListDoubleClickEvent()
        {
            if (ListDoubleClick != null)
            {
                ListDoubleClick(this, System.EventArgs.Empty);
            }
        }

        #endregion Events

        #region NotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion NotifyPropertyChanged

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base Dispose also disposes child controls such as lstColors.
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorListBox));
            this.lstColors = new System.Windows.Forms.ListBox();
            this.dataSet1 = new System.Data.DataSet();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            this.SuspendLayout();
            // 
            // lstColors
            // 
            this.lstColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lstColors, "lstColors");
            this.lstColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstColors.FormattingEnabled = true;
            this.lstColors.Name = "lstColors";
            this.lstColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstColors_DrawItem);
            this.lstColors.SelectedValueChanged += new System.EventHandler(this.lstColors_SelectedValueChanged);
            this.lstColors.DoubleClick += new System.EventHandler(this.lstColors_DoubleClick);
            // 
            // dataSet1
            // 
            this.dataSet1.DataSetName = "NewDataSet";
            // 
            // ColorListBox
            // 
            this.Controls.Add(this.lstColors);
            resources.ApplyResources(this, "$this");
            this.Name = "ColorListBox";
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The inner owner-drawn list that all selection, data and drawing members delegate to.
        /// </summary>
        private System.Windows.Forms.ListBox lstColors;
        private System.Data.DataSet dataSet1;
    }
}
