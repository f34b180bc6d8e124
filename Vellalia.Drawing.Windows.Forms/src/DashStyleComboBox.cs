/*
 * An owner-drawn drop-down list that offers every DashStyle value except Custom and draws each
 * entry as a thick black line sample followed by a localized name. The constructor binds the
 * styles as DataSource and builds an array of localized names in the same order, so OnDrawItem can
 * find an item's text by its index. SelectedStyle converts between the selection and a DashStyle.
 * A companion designer hides the binding and sizing properties from the design surface.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Vellalia.Common.Core;
using Vellalia.Drawing.Windows.Forms.Properties;

namespace Vellalia.Drawing.Windows.Forms {
    /// <summary>
    /// DashStyle 方式のコンボボックス。
    /// </summary>
    [Designer(typeof(InternalDashStyleComboBoxDesigner))] 
    public class DashStyleComboBox : ComboBox {
        /// <summary>
        /// DashStyle の一覧。
        /// </summary>
        private readonly string[] m_LocalizedDashStyleNames;

        /// <summary>
        /// Item layout in pixels: the sample line runs from Left+3 to Left+51, and the text starts
        /// 6 pixels later at Left+57.
        /// </summary>
        private const int WidthIndent = 3;
        private const int WidthSpace = 6;

        private const int WidthLineSample = 48;
        private const int WidthLineSamplePlusIndent = WidthLineSample + WidthIndent;
        private const int WidthLineSampleWidthPlusIndentAndSpace = WidthLineSamplePlusIndent + WidthSpace;

        private IContainer components;

        /// <summary>
        /// デフォルトのコンストラクタ。
        /// </summary>
        public DashStyleComboBox() {
            InitializeComponent();

            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight++;
            DropDownStyle = ComboBoxStyle.DropDownList;
            // The open list is tall enough for eight items before it scrolls.
            DropDownHeight = 8 * ItemHeight;

            // データソースを生成しておく
            var dash = GetDashStyles();
            DataSource = dash;

            // ローカライズする。
            var list = new List<string>();
            for (var i = 0; i < dash.Count; i++) {
                var style = dash[i];
                list.Add(System.Enum.GetName(style.GetType(), style));
            }
            // The name array follows the order of the bound list, so entry i is the label for item
            // i.
            m_LocalizedDashStyleNames = LocalizationHelper.GetLocalizedList(Resources.DashStyles, list);
        }

        /// <summary>
        /// DashStyle のリストを返す。
        /// </summary>
        private static IList<DashStyle> GetDashStyles() {
            var list = new List<DashStyle>();
            var valueList = new List<int>();
            // Enum.GetValues can return the same number more than once when a value has several
            // names, so valueList keeps only the first occurrence of each number; Custom is left
            // out.
            foreach (int value in System.Enum.GetValues(typeof(DashStyle))) {
                if (!valueList.Contains(value)) {
                    valueList.Add(value);
                    var style = (DashStyle)value;
                    if (style != DashStyle.Custom) {
                        list.Add(style);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 描画メソッド。
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e) {
            base.OnDrawItem(e);

            // The background follows the Enabled state on every item draw.
            BackColor = this.Enabled ? SystemColors.ControlLightLight : SystemColors.Control;

            e.DrawBackground();

            // Index is -1 when there is no item to paint, for example when the list is empty, so
            // only the background is drawn.
            if (Items == null || e.Index == -1)
                return;

            var style = (DashStyle)Items[e.Index];
            e.DrawBackground();
            using (var pen = new Pen(Color.Black, 3)) {
                pen.DashStyle = style;
                // The line is centred vertically; with a 16-pixel item at Top 0 it runs at y=8
                // from Left+3 to Left+51.
                e.Graphics.DrawLine(pen,
                    e.Bounds.Left + WidthIndent, e.Bounds.Top + e.Bounds.Height / 2,
                    e.Bounds.Left + WidthLineSamplePlusIndent, e.Bounds.Top + e.Bounds.Height / 2);
            }

            using (var brush = new SolidBrush(e.ForeColor)) {
                // The text box starts at Left+57 and is Bounds.Width-58 wide, so it stops one
                // pixel before the right edge.
                e.Graphics.DrawString(m_LocalizedDashStyleNames[e.Index], e.Font, brush,
                    new RectangleF(
                        e.Bounds.Left + WidthLineSampleWidthPlusIndentAndSpace,
                        e.Bounds.Top + 1,
                        e.Bounds.Width - WidthLineSampleWidthPlusIndentAndSpace - 1,
                        e.Font.Height + 1));
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// 選択されているスタイルを返す。
        /// </summary>
        public DashStyle SelectedStyle {
            get {
                // Index 0 and an empty selection (SelectedValue null) both return Solid, so the
                // getter always returns a style.
                if (SelectedIndex != 0 && SelectedValue != null)
                    return (DashStyle)SelectedValue;
                return DashStyle.Solid;
            }
            set {
                if (Items != null && Items.Count > 0) {
                    // IndexOf returns -1 for a style that is not in the list, such as Custom, and
                    // that clears the selection. The cast relies on the DataSource set in the
                    // constructor.
                    SelectedIndex = ((IList<DashStyle>)DataSource).IndexOf(value);
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // DashStyleComboBox
            // 
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// このデザイナーにより、旧バージョンの Array が生成される (.NET 3.5 の通常の ComboBox と同じ)
    /// </summary>
    /// <remarks>
    /// Code DOM Serialization による生成が起こるため、色々な部分に影響が出る。(粒度を小さくしても発生する)
    /// このクラスでは、プロパティの除外をすることが目的。
    /// </remarks>
    internal class InternalDashStyleComboBoxDesigner : ControlDesigner {
        /// <summary>
        /// Removing these properties means the designer neither shows nor serializes them, so it
        /// cannot override the list and item height that the constructor sets.
        /// </summary>
        protected override void PostFilterProperties(IDictionary properties) {
            base.PostFilterProperties(properties);
            properties.Remove("Items");
            properties.Remove("DataSource");
            properties.Remove("ItemHeight");
            properties.Remove("SelectedValue");
        }
    }
}
