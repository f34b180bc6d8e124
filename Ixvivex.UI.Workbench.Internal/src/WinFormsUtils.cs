using System;
using System.Windows.Forms;

namespace Ixvivex.UI.Workbench.Internal
{
    /// <summary>
    /// Windows Forms helpers of the key binding service.
    /// </summary>
    internal static class WinFormsUtils
    {
        /// <summary>
        /// Converts a key sequence such as "Control+Shift+S" (key names joined by '+') into the
        /// combined <see cref="Keys"/> value, e.g. for the shortcut shown on a menu item.
        /// </summary>
        public static Keys ConvertKeySequence(string sequence)
        {
            Keys keys = Keys.None;
            foreach (string key in sequence.Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries))
            {
                keys |= (Keys)Enum.Parse(typeof(Keys), key, true);
            }
            return keys;
        }
    }
}
