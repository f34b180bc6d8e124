using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// Drop-down button for picking a value of an enum. The menu offers every value of EnumType
    /// once (names sharing a value count once) unless it is hidden; a value is shown under its
    /// caption, else under the readable form of its first enum name. Picking a value sets Value, which raises
    /// ValueChanged when it differs from the current one.
    /// </summary>
    public class ToolStripEnumButton : ToolStripDropDownButton
    {
        private int m_Value;

        public ToolStripEnumButton()
        {
            DropDownOpening += (sender, args) => CreateMenu();
            // The drop-down needs an item to open at all; the real ones are made while it opens.
            DropDownItems.Add(new ToolStripMenuItem());
        }

        public event EventHandler ValueChanged;

        public Type EnumType { get; set; }

        public Dictionary<int, string> Captions { get; } = new Dictionary<int, string>();

        public Dictionary<int, bool> Hidden { get; } = new Dictionary<int, bool>();

        public int Value
        {
            get => m_Value;
            set
            {
                if (m_Value == value)
                {
                    return;
                }
                m_Value = value;
                UpdateText();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the current value on the button.
        /// </summary>
        public void UpdateText()
        {
            Text = GetCaption(m_Value);
        }

        private void CreateMenu()
        {
            DropDownItems.Clear();
            foreach (var value in GetValues().Where(v => !Hidden.TryGetValue(v, out var hidden) || !hidden))
            {
                var item = new ToolStripMenuItem(GetCaption(value)) { Checked = value == m_Value, Tag = value };
                item.Click += (sender, args) => Value = (int)((ToolStripMenuItem)sender).Tag;
                DropDownItems.Add(item);
            }
        }

        private IEnumerable<int> GetValues()
        {
            return EnumType == null
                ? Enumerable.Empty<int>()
                : Enum.GetValues(EnumType).Cast<object>().Select(Convert.ToInt32).Distinct().OrderBy(v => v);
        }

        private string GetCaption(int value)
        {
            if (Captions.TryGetValue(value, out var caption))
            {
                return caption;
            }
            // Of several names for one value, the one declared first is shown.
            var name = EnumType?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => Convert.ToInt32(f.GetValue(null)) == value)?.Name;
            return name == null ? value.ToString() : Helpers.UpdatedEnumText(name);
        }
    }
}
