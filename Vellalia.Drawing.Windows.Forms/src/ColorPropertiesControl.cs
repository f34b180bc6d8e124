/*
 * Edits the properties of a color entry: its name, transparency, hatch pattern, line width and
 * dash style. ColorEditMode decides which inputs are visible, and the EditMode flags decide which
 * are enabled. Each child control change raises PropertyChanged with the matching constant and
 * regenerates an automatic name from the base color (set through SetColor) and the current
 * settings. The automatic name replaces the text box contents only while the user has not typed a
 * name of their own. InitializeColorName seeds a starting name that counts as automatic.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;
using Vellalia.Common.Core.Drawing;
using Vellalia.Windows.Forms;

namespace Vellalia.Drawing.Windows.Forms
{
    internal class ColorPropertiesControl : System.Windows.Forms.UserControl, INotifyPropertyChanged
    {
        #region Members

        private ColorEditMode m_ColorEditMode;
        public const String cstProperty_SelectedDashStyle = "SelectedDashStyle";
        public const String cstProperty_SelectedHatchStyle = "SelectedHatchStyle";
        public const String cstProperty_ColorName = "ColorName";
        /// <summary>
        /// Last automatically generated name; compared with ColorName to tell whether the user has
        /// typed a custom name.
        /// </summary>
        private String m_InternalColorName;
        /// <summary>
        /// Name currently in the text box, kept in step by txtName_TextChanged.
        /// </summary>
        private String m_ColorName;
        private Editable m_EditMode;
        public const String cstProperty_Transparency = "Transparency";
        public const String cstProperty_Width = "Width";
        
        /// <summary>
        /// Base color, used only to build the automatic name; set through SetColor.
        /// </summary>
        private Color m_Color;

        /// <summary>Specifies what may be edited in this control.</summary>
        [FlagsAttribute]
        public enum Editable
        {
            /// <summary>Nothing is editable</summary>
            None = 0,

            /// <summary>The color name is editable</summary>
            ColorName = 1,

            /// <summary>The transparency is editable</summary>
            Transparency = 2,

            /// <summary>The hatch style (Pattern) is editable</summary>
            Pattern = 4,

            /// <summary>The line width of the drawing pen is editable</summary>
            LineWidth = 8,

            /// <summary>The line style (DashStyle) of the drawing pen is editable</summary>
            LineStyle = 16,

            /// <summary>All properties are editable</summary>
            All = 256
        }

        #endregion // Members

        #region CTOR

        public ColorPropertiesControl()
        {
            // Child controls must exist before the property setters below touch them.
            InitializeComponent();

            // Changing from the default None to All runs UpdateEnabledStates, enabling every
            // input.
            EditMode = Editable.All;
            ColorEditMode = ColorEditMode.EditBrush;            
        }

        #endregion CTOR

        #region Properties

        public ColorEditMode ColorEditMode
        {
            get { return m_ColorEditMode; }
            // Always reapplies visibility, even for an unchanged value, but raises no
            // PropertyChanged and does not regenerate the name.
            set
            {
                m_ColorEditMode = value;

                // Pattern inputs show only in brush mode and width and line-style inputs only in
                // pen mode, so solid-color mode shows neither group.
                hatchStyleComboBox.Visible = ColorEditMode == ColorEditMode.EditBrush;
                lblPattern.Visible = ColorEditMode == ColorEditMode.EditBrush;

                nudWidth.Visible = ColorEditMode == ColorEditMode.EditPen;
                lblWidth.Visible = ColorEditMode == ColorEditMode.EditPen;
                dashStyleComboBox.Visible = ColorEditMode == ColorEditMode.EditPen;
                lblLineStyle.Visible = ColorEditMode == ColorEditMode.EditPen;
            }
        }

        public HatchStyle? SelectedHatchStyle
        {
            get { return hatchStyleComboBox.SelectedStyle; }
            set
            {
                if (hatchStyleComboBox.SelectedStyle != value)
                {
                    hatchStyleComboBox.SelectedStyle = value;
                    NotifyPropertyChanged(cstProperty_SelectedHatchStyle);
                }
            }
        }

        public DashStyle SelectedDashStyle
        {
            get { return dashStyleComboBox.SelectedStyle; }
            set
            {
                if (dashStyleComboBox.SelectedStyle != value)
                {
                    dashStyleComboBox.SelectedStyle = value;
                    NotifyPropertyChanged(cstProperty_SelectedDashStyle);
                }
            }
        }

        private void dashStyleComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            NotifyPropertyChanged(cstProperty_SelectedDashStyle);
            // Notification comes first, then the name is rebuilt from the new dash style.
            InternalColorName = GetNewColorName();
        }

        private void hatchStyleComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            NotifyPropertyChanged(cstProperty_SelectedHatchStyle);
            InternalColorName = GetNewColorName();
        }

        private String InternalColorName
        {
            get { return m_InternalColorName; }
            set
            {
                if (txtName.Text != value)
                {
                    if (String.IsNullOrEmpty(ColorName) || ColorName == InternalColorName)
                        txtName.Text = value;
                    m_InternalColorName = value;
                }
            }
        }

        public String ColorName
        {
            get { return m_ColorName; }
            set
            {
                if (m_ColorName != value)
                {
                    m_ColorName = value;
                    // Writing the text also fires txtName_TextChanged, which reassigns the same
                    // value and raises the ColorName notification.
                    txtName.Text = value;
                }
            }
        }

        private void txtName_TextChanged(object sender, System.EventArgs e)
        {
            // Every text change, whether typed or set from code, updates the stored name and
            // notifies subscribers.
            m_ColorName = ((System.Windows.Forms.TextBox) sender).Text;
            NotifyPropertyChanged(ColorPropertiesControl.cstProperty_ColorName);
        }

        #endregion Properties

        #region NotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion NotifyPropertyChanged

        #region Enabled Control

        /// <summary>
        /// Hidden from the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public Editable EditMode
        {
            get { return m_EditMode; }
            set
            {
                if (m_EditMode != value)
                {
                    m_EditMode = value;
                    UpdateEnabledStates();
                }
            }
        }

        private void UpdateEnabledStates()
        {
            // All is its own bit (256), not the union of the others, and when set it enables every
            // input. Example: ColorName | Pattern enables only txtName and hatchStyleComboBox.
            bool editEverything = (EditMode & Editable.All) == Editable.All;

            txtName.Enabled = (EditMode & Editable.ColorName) == Editable.ColorName || editEverything;
            nudTransparency.Enabled = (EditMode & Editable.Transparency) == Editable.Transparency || editEverything;
            hatchStyleComboBox.Enabled = (EditMode & Editable.Pattern) == Editable.Pattern || editEverything;
            nudWidth.Enabled = (EditMode & Editable.LineWidth) == Editable.LineWidth || editEverything;
            dashStyleComboBox.Enabled = (EditMode & Editable.LineStyle) == Editable.LineStyle || editEverything;
        }

        #endregion // Enabled Control

        public byte TransparencyAlpha
        {
            //If 100% (opaque) the alpha value is 255, if transparent to 100% then the alpha value is 0 (trasparent).
            get { return (byte) GraphCalculation.GetAlphaByTransparencyInPercent((float) nudTransparency.Value); }
            // Assigning Value raises ValueChanged when the value differs, which notifies and
            // renames. A percentage outside the up-down's Minimum and Maximum makes NumericUpDown
            // throw.
            set { nudTransparency.Value = GraphCalculation.GetTransparencyInPercentByAlpha(value); }
        }

        private void nudTransparency_ValueChanged(object sender, System.EventArgs e)
        {
            NotifyPropertyChanged(ColorPropertiesControl.cstProperty_Transparency);
            InternalColorName = GetNewColorName();
        }

        private void nudWidth_ValueChanged(object sender, System.EventArgs e)
        {
            NotifyPropertyChanged(ColorPropertiesControl.cstProperty_Width);
            InternalColorName = GetNewColorName();
        }

        public int LineWidth
        {
            // The decimal up-down value is truncated to an int.
            get { return (int) nudWidth.Value; }
            set { nudWidth.Value = value; }
        }

        public void SetColor(Color value)
        {
            // Raises no PropertyChanged; only the automatic name is rebuilt from the new color.
            m_Color = value;
            InternalColorName = GetNewColorName();
        }

        #region public helper

        /// <summary>
        /// Builds the name from the known color name, or "RGB:r g b" for other colors.
        /// Color.FromArgb results are never known colors, so they always take the RGB form. A
        /// parenthesised, comma-separated suffix lists only the non-default settings: transparency
        /// below alpha 255, a width other than 1, a non-solid dash or a set hatch. For example, a
        /// pen with width 2 and Dash at full opacity gives "Red (LineWidth: 2, Dash)".
        /// </summary>
        private String GetNewColorName()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (m_Color.IsKnownColor) sb.Append(m_Color.Name);
            else sb.AppendFormat("RGB:{0} {1} {2}", m_Color.R, m_Color.G, m_Color.B);

            if (ColorEditMode == ColorEditMode.EditPen)
            {
                if (LineWidth != 1 || TransparencyAlpha < 255 || SelectedDashStyle != DashStyle.Solid)
                {
                    sb.Append(" (");
                    if (TransparencyAlpha < 255)
                        sb.AppendFormat("{0}%", GraphCalculation.GetTransparencyInPercentByAlpha(TransparencyAlpha));
                    if (LineWidth != 1)
                    {
                        // The comma is written only when a transparency part precedes it, so the
                        // list never starts with a separator.
                        if (TransparencyAlpha < 255) sb.AppendFormat(", LineWidth: {0}", LineWidth);
                        else sb.AppendFormat("LineWidth: {0}", LineWidth);
                    }
                    if (SelectedDashStyle != DashStyle.Solid)
                    {
                        // A dash style gets a leading comma only when a transparency or width part
                        // was already written.
                        if (TransparencyAlpha < 255 || LineWidth != 1) sb.AppendFormat(", {0}", SelectedDashStyle);
                        else sb.AppendFormat("{0}", SelectedDashStyle);
                    }
                    sb.Append(")");
                }
            }
            else if (ColorEditMode == ColorEditMode.EditBrush)
            {
                // In brush mode any non-null hatch counts as a setting and is written using its
                // enum name.
                if (TransparencyAlpha < 255 || SelectedHatchStyle.HasValue)
                {
                    sb.Append(" (");
                    if (TransparencyAlpha < 255)
                        sb.AppendFormat("{0}%", GraphCalculation.GetTransparencyInPercentByAlpha(TransparencyAlpha));
                    if (SelectedHatchStyle.HasValue)
                    {
                        if (TransparencyAlpha < 255) sb.AppendFormat(", {0}", SelectedHatchStyle);
                        else sb.AppendFormat("{0}", SelectedHatchStyle);
                    }
                    sb.Append(")");
                }
            }
            else if (ColorEditMode == ColorEditMode.EditSolidColor)
            {
                // Solid colors carry only the transparency part, e.g. "Blue (p%)".
                if (TransparencyAlpha < 255)
                    if (TransparencyAlpha < 255)
                        sb.AppendFormat(" ({0}%)", GraphCalculation.GetTransparencyInPercentByAlpha(TransparencyAlpha));
            }
            else
            {
                // The event handlers call this method, so an unsupported mode also makes those
                // handlers throw.
                throw new NotSupportedException(string.Format("ColorEditMode \"{0}\" is not supported.", ColorEditMode));
            }

            return sb.ToString();
        }

        internal void InitializeColorName(String name)
        {
            // Both fields are set so the seeded name counts as automatic and is replaced by later
            // regenerations until the user edits it.
            m_ColorName = name;
            m_InternalColorName = name;
            // Setting the text still fires txtName_TextChanged, which raises the ColorName
            // notification when the text changes.
            txtName.Text = name;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorPropertiesControl));
            this.lblTransparency = new System.Windows.Forms.Label();
            this.nudTransparency = new System.Windows.Forms.NumericUpDown();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblPattern = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.nudWidth = new System.Windows.Forms.NumericUpDown();
            this.lblLineStyle = new System.Windows.Forms.Label();
            this.hatchStyleComboBox = new HatchStyleComboBox();
            this.dashStyleComboBox = new DashStyleComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudTransparency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTransparency
            // 
            resources.ApplyResources(this.lblTransparency, "lblTransparency");
            this.lblTransparency.Name = "lblTransparency";
            // 
            // nudTransparency
            // 
            resources.ApplyResources(this.nudTransparency, "nudTransparency");
            this.nudTransparency.Name = "nudTransparency";
            this.nudTransparency.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudTransparency.ValueChanged += new System.EventHandler(this.nudTransparency_ValueChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblPattern
            // 
            resources.ApplyResources(this.lblPattern, "lblPattern");
            this.lblPattern.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblPattern.Name = "lblPattern";
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // nudWidth
            // 
            resources.ApplyResources(this.nudWidth, "nudWidth");
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudWidth.ValueChanged += new System.EventHandler(this.nudWidth_ValueChanged);
            // 
            // lblLineStyle
            // 
            resources.ApplyResources(this.lblLineStyle, "lblLineStyle");
            this.lblLineStyle.Name = "lblLineStyle";
            // 
            // hatchStyleComboBox
            // 
            resources.ApplyResources(this.hatchStyleComboBox, "hatchStyleComboBox");
            this.hatchStyleComboBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.hatchStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.hatchStyleComboBox.DropDownHeight = 128;
            this.hatchStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.hatchStyleComboBox.MaximumSize = new System.Drawing.Size(400, 0);
            this.hatchStyleComboBox.Name = "hatchStyleComboBox";
            this.hatchStyleComboBox.SelectedStyle = null;
            this.hatchStyleComboBox.SelectedIndexChanged += new System.EventHandler(this.hatchStyleComboBox_SelectedIndexChanged);
            // 
            // dashStyleComboBox
            // 
            resources.ApplyResources(this.dashStyleComboBox, "dashStyleComboBox");
            this.dashStyleComboBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.dashStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.dashStyleComboBox.DropDownHeight = 128;
            this.dashStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dashStyleComboBox.Name = "dashStyleComboBox";
            this.dashStyleComboBox.SelectedStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.dashStyleComboBox.SelectedIndexChanged += new System.EventHandler(this.dashStyleComboBox_SelectedIndexChanged);
            // 
            // ColorPropertiesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.hatchStyleComboBox);
            this.Controls.Add(this.lblLineStyle);
            this.Controls.Add(this.dashStyleComboBox);
            this.Controls.Add(this.nudWidth);
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.lblTransparency);
            this.Controls.Add(this.nudTransparency);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblPattern);
            this.Name = "ColorPropertiesControl";
            ((System.ComponentModel.ISupportInitialize)(this.nudTransparency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblTransparency;
        private System.Windows.Forms.NumericUpDown nudTransparency;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        public HatchStyleComboBox hatchStyleComboBox;
        internal System.Windows.Forms.Label lblPattern;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.NumericUpDown nudWidth;
        private DashStyleComboBox dashStyleComboBox;
        private System.Windows.Forms.Label lblLineStyle;
    }
}
